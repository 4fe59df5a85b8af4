/// <summary>
/// Result codes: SUCCESS through INTERNAL_ERROR occupy 100–105, while the other outcomes use 1–4.
/// </summary>
public enum eResponseCode
{ 
	NETWORK_ERROR = 1,
	SUCCESS = 100,
	INVALID_CREDENTIALS = 101,
	INVALID_FIELD_VALUES = 102,
	DEVICE_REGISTERED_AND_CONNECTED = 103,
	FAILED = 104,
	INTERNAL_ERROR = 105,
	LocationNotFound = 2,
	Downloding_Error = 3,
	None = 4
}
