/*
 * Sends a named message to an assigned script when a collider tagged "Character" enters this
 * trigger.
 */
using UnityEngine;

public class TriggerExecution : MonoBehaviour 
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;

    void OnTriggerEnter(Collider other)
    {
       
        // Does nothing unless both a target script and a method name are set.
        if( other.tag.Equals("Character") && scriptWithMethodToInvoke != null && methodToInvoke != string.Empty)
        {
            scriptWithMethodToInvoke.SendMessage(this.methodToInvoke);
        }
		
    }
}
