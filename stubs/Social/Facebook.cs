// Stands in for the Facebook sign-in and social plug-in (FacebookAndroid, FacebookManager, Facebook):
// an in-memory session and graph, no network. Login opens a session with the permissions asked for;
// the graph answers the score and friend paths from the scores posted through it and the friends the
// setting FACEBOOK_FRIENDS lists. Every answer is delivered at once, inside the call.
using System;
using System.Collections.Generic;

public enum FacebookSessionDefaultAudience { FRIENDS }

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;

	internal static void sessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
	internal static void loginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
	internal static void reauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
}

public static class FacebookAndroid
{
	static bool isInitialized;

	public static void init(bool printDebug) { isInitialized = true; }

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (!isInitialized) { FacebookManager.loginFailed("Facebook is not initialized"); return; }
		Facebook.instance.session = new List<object>(permissions);
		FacebookManager.sessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		if (Facebook.instance.session == null) return;
		foreach (string p in permissions)
			if (!Facebook.instance.session.Contains(p)) Facebook.instance.session.Add(p);
		FacebookManager.reauthorizationSucceeded();
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(Facebook.instance.session ?? new List<object>());
	}

	// The dialogs shown, each as its name and parameters.
	public static List<KeyValuePair<string, Dictionary<string, string>>> shownDialogs = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		shownDialogs.Add(new KeyValuePair<string, Dictionary<string, string>>(dialogType, parameters));
	}
}

public class Facebook
{
	class Friend { public string id, name; public bool installed; public int score; }

	public static Facebook instance = new Facebook();

	const string userID = "1", userName = "Player";
	internal List<object> session;
	int myScore = -1;
	List<Friend> friends = new List<Friend>();

	// The signed-in user's friends, read once from FACEBOOK_FRIENDS, e.g. "Ann:120,Bob:300,Zed": a
	// name with a score has installed the game, a bare name has not.
	public Facebook()
	{
		foreach (string entry in (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Split(':');
			friends.Add(new Friend { id = "f" + (friends.Count + 1), name = parts[0].Trim(), installed = parts.Length > 1, score = parts.Length > 1 ? int.Parse(parts[1]) : 0 });
		}
	}

	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		if (session == null) { completionHandler("no open session", null); return; }
		string path = graphPath.Split('?')[0];
		List<object> data = new List<object>();
		if (path == "me/friends")
		{
			foreach (Friend f in friends)
			{
				Dictionary<string, object> d = user(f.id, f.name);
				if (f.installed) d["installed"] = true;
				data.Add(d);
			}
		}
		else if (path.EndsWith("/scores"))
		{
			// me/scores holds the user's own score; any other id's scores are the game's: the
			// user's and every friend's who has installed it, highest first.
			if (myScore >= 0) data.Add(score(user(userID, userName), myScore));
			if (path != "me/scores")
				foreach (Friend f in friends)
					if (f.installed) data.Add(score(user(f.id, f.name), f.score));
			data.Sort((a, b) => ((int)((Dictionary<string, object>)b)["score"]).CompareTo((int)((Dictionary<string, object>)a)["score"]));
		}
		else
		{
			completionHandler("unknown path " + graphPath, null);
			return;
		}
		completionHandler(null, new Dictionary<string, object> { { "data", data } });
	}

	public void postScore(int score, Action<bool> completionHandler)
	{
		if (session == null || !session.Contains("publish_actions")) { completionHandler(false); return; }
		myScore = score;
		completionHandler(true);
	}

	static Dictionary<string, object> user(string id, string name)
	{
		Dictionary<string, object> picture = new Dictionary<string, object> {
			{ "data", new Dictionary<string, object> { { "url", "https://pictures.example/profile/" + id + ".jpg" } } } };
		return new Dictionary<string, object> { { "id", id }, { "name", name }, { "picture", picture } };
	}

	static Dictionary<string, object> score(Dictionary<string, object> user, int value)
	{
		return new Dictionary<string, object> { { "score", value }, { "user", user } };
	}
}
