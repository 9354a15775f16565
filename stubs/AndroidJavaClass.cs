// Stand-in for the Java class behind CallJava: the phone with its dialogs, share sheet, ads,
// sign-in, ranking and notifications. Each call prints one line: the command and its four arguments.
using System.Linq;

namespace UnityEngine {

	public class AndroidJavaClass {
		private static bool signedIn;
		private static string textFieldText = string.Empty;

		public AndroidJavaClass(string className) {
		}

		public void CallStatic(string methodName, params object[] args) {
			CallStatic<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			string[] a = args.Select(o => "" + o).ToArray();
			Debug.Log("[native] " + a[0] + " " + string.Join(" | ", a.Skip(1)));
			object result = null;
			switch (a[0]) {
			case "gameCenterLogin":
				signedIn = true;
				break;
			case "isGameCenterLogin":
				result = signedIn;
				break;
			case "showAdMobInterstitial":
				// The ad shows and closes; the phone then reports to the target.
				if (a[2] != string.Empty) {
					GameObject target = GameObject.Find(a[2]);
					if (target != null) target.SendMessage(a[3], "success:1");
				}
				break;
			case "showTextField":
				textFieldText = a[2];
				break;
			case "setTextFieldText":
				textFieldText = a[1];
				break;
			case "getTextFieldText":
				result = textFieldText;
				break;
			case "quit":
				Engine.quit = true;
				break;
			}
			if (typeof(T) == typeof(bool)) return (T)(result ?? false);
			if (typeof(T) == typeof(string)) return (T)(result ?? string.Empty);
			return default(T);
		}
	}
}
