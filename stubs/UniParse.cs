// Stand-in for the Parse server SDK: the current config only, pointing at this machine. Nothing connects.
public class UniParse {
	public static readonly UniParse Instance = new UniParse();

	public class Config { public string url, headerID, id, headerKey, key; }

	public Config GetCurConfig() {
		return new Config { url = "http://localhost:1337/parse", headerID = "X-Parse-Application-Id", id = "local-app-id", headerKey = "X-Parse-REST-API-Key", key = "local-rest-key" };
	}
}
