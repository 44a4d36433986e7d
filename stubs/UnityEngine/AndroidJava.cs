// Stand-in for the Unity engine: the Android Java bridge; there is no Java VM here, calls are logged and kept.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName) { return default(T); }

		public void CallStatic(string methodName, params object[] args)
		{
			string call = className + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
			Debug.Log("Android call: " + call);
			EngineHost.AndroidCalls.Add(call);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
