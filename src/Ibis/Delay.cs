using System;
using PrimeTween;

namespace Ibis
{
    /// <summary>
    /// Runs an action after a number of seconds, on PrimeTween's clock.
    /// </summary>
    public static class Delay
    {
        public static void Seconds(float seconds, Action action)
        {
            Tween.Delay(seconds, action);
        }
    }
}
