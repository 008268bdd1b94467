namespace XamlBindings;

internal static class BaseConstants
{
	/// <summary>
	/// Fixed base value shared through a static import by the binding code.
	/// </summary>
	public const uint BaseCode = 1001U;

	// Folder and file names under LocalApplicationData; the app name is the assembly's.
	public const string APP_NAME = "Evtavo";
	public const string DATA_DIR_NAME = "Data";
	public const string LOG_DIR_NAME = "Log";
	public const string LOG_CACHE_DIR_NAME = "LogCache";
	public const string OTHER_DIR_NAME = "Other";

	public const string CONTENT_TYPE_JSON = "application/json";
	public const string DICTIONARY_JSON = "{}";

	// What the engine is told about the product at Init. The commit id and product name are not
	// shown by the code; the version is the assembly's default.
	public const string SVR_PRODUCT_NAME = "";
	public const string SVR_VERSION = "1.0.0.0";
	public const string SVR_COMMIT_ID = "";

	// Log texts that the code does not show.
	public const string TOAST_NAME = "";
	public const string failed_parse_json_log = "";
}
