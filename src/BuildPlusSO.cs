/*
 * Lets Unity store a single Build as an asset.
 */
using UnityEngine;
using BuildPlus;

public class BuildPlusSO : ScriptableObject
{
    public Build build;
}
