// Stand-in for Unity: Application, Debug, SceneManager, and the attributes and enums the scripts use.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        /// <summary>Ends the start program.</summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the scene is cleared and the start program builds the named one.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
