/*
 * Base for switchable items, with on and off shortcuts over the abstract Switch.
 */
using UnityEngine;


[System.Serializable]
public abstract class SwitchDictionaryItemBase
{

    public abstract void Switch(bool on);

    public void SwitchOn()
    {
        Switch(true);
    }
    
    public void SwitchOff() 
    {
        Switch(false);
    }
}
