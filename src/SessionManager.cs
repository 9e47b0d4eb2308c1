using System.Collections.Generic;

/// <summary>
/// Values passed between scenes; the one instance lives for the whole run.
/// </summary>
public class SessionManager {
	static SessionManager instance = new SessionManager();
	public Dictionary<string, object> session = new Dictionary<string, object>();

	public static SessionManager Get(){
		return instance;
	}

	public static T V<T>( string key, T def){
		object o;
		if( instance.session.TryGetValue( key, out o)) return (T)o;
		return def;
	}

	public static void S<T>( string key, T val){
		instance.session[ key] = val;
	}
}
