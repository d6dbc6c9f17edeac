/*
 * Lists the two anchoring modes UI code can choose between.
 */
namespace Ibis.UI
{
    public enum AnchorMode
    {
        None,
        Anchored,
    }
    
    
}
