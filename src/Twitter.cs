// Unity Java用のホルダークラス
public class TwitterPlugin {
    // ツイートする為の処理
    public static void Tweet(string message, string url, System.Action<bool> onComplete) {

        // A listener is built on every call, but it is passed to Java only when onComplete is
        // non-null.
        var listener = new TweetListener(onComplete);

        // Unity Androidのアクティビティを取得
        var unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The Java side receives the current Unity activity as its first argument.
        var currentActivity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");

        var javaPlugin = new UnityEngine.AndroidJavaClass("jp.co.belravio.Twitter");

        // Picks one of four Java tweet overloads by which of url and onComplete are non-null.
        if (url != null && onComplete != null) {
            javaPlugin.CallStatic("tweet", currentActivity, message, url, listener);
        } else if (url != null) {
            javaPlugin.CallStatic("tweet", currentActivity, message, url);
        } else if (onComplete != null) {
            javaPlugin.CallStatic("tweet", currentActivity, message, listener);
        } else {
            javaPlugin.CallStatic("tweet", currentActivity, message);
        }
    }

    /// <summary>
    /// Convenience overloads pass null for whatever is left out, reaching the same branch choice.
    /// </summary>
    public static void Tweet(string message, string url) {
        Tweet(message, url, null);
    }

    public static void Tweet(string message, System.Action<bool> onComplete) {
        Tweet(message, null, onComplete);
    }
    public static void Tweet(string message) {
        Tweet(message, null, null);
    }

    public static bool IsAvailable() {
        // Always reports true; no check is made.
        return true;
    }

    /// <summary>
    /// Implements the Java listener interface so Java can call onComplete back into C#.
    /// </summary>
    class TweetListener : UnityEngine.AndroidJavaProxy {
        System.Action<bool> onCompleteAction = null;

        public TweetListener(System.Action<bool> onCompleteAction = null) : base("jp.co.belravio.TweetListener") {
            this.onCompleteAction = onCompleteAction;
        }

        public void onComplete(bool success) {
            // A listener built without an action ignores the result.
            if (onCompleteAction != null) {
                onCompleteAction(success);
            }
        }
    }
}

/// <summary>
/// Same static methods under the name Twitter.
/// </summary>
public class Twitter : TwitterPlugin {
}
