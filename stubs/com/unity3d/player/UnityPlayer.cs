// Stand-in for the Android player's UnityPlayer class: the current activity, and the messages that
// native code sends to the game's objects.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new UnityPlayer();

        /// <summary>
        /// Delivered at the start of the next frame, as the real player does on its main thread. A name
        /// that no active object has is dropped.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                GameObject target = GameObject.Find(gameObjectName);
                if (target)
                    target.SendMessage(methodName, message);
                else
                    Debug.Log("UnitySendMessage: no active object named " + gameObjectName + ", " + methodName + " dropped");
            });
        }
    }
}
