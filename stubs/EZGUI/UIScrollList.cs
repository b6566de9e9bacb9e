// Stand-in for the EZ GUI library: UIScrollList, a scrolling list the scenes hold (no members are
// used).
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
}
