/*
 * Lists media kinds under fixed integer codes running from 0 to 11.
 */
namespace AlnoTro {
	public enum eMediaTypes
	{ 	
		VIDEO = 0,
		AUDIO = 1,
		Unity3DObject = 2,
		TEXT = 3,
		TEXTWITHHYPERLINK = 4,
		HYPERLINK = 5,
		POLL = 6,
		POLL_RESULT = 7,
		COMMENT = 8,
		LIKE = 9,
		Unity3DObjectAndroid = 10,
		IMAGE = 11
	}
}
