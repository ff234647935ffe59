/// <summary>
/// A level that the level server holds in another version than the stored one.
/// </summary>
public class ServerLevel {

	public string link, version, level, fileName, versionkey;

	public ServerLevel (string link, string version, string level, string fileName, string versionkey) {
		// JSONObject's ToString keeps a string's quotes.
		(this.link, this.version, this.level) = (link.Trim ('"'), version.Trim ('"'), level.Trim ('"'));
		(this.fileName, this.versionkey) = (fileName, versionkey);
	}
}
