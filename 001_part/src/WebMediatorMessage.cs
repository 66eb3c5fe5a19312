using System.Collections;

////////////////////////////////////////////////////////////////////////////////
//	既定フォーマットのメッセージクラス

public class WebMediatorMessage
{
	public string path;
	public Hashtable args ;
	
	public WebMediatorMessage( string rawMessage )
	{
		// Only text before the first '?' becomes the path; text after a second '?' is dropped.
		string[] param = rawMessage.Split('?');
		path = param[ 0 ];
	
		args = new Hashtable();
		if( param.Length > 1 )
		{
			string[] pairs = param[ 1 ].Split( new char[]{ '&' }, System.StringSplitOptions.RemoveEmptyEntries );
			foreach( string pair in pairs )
			{
				string[] token = pair.Split( '=' );
				// Keys stay escaped, and duplicate keys keep the last value. "a?x=1&y=%20" gives
				// x="1", y=" ". A key without '=' gets ""; empty pairs are skipped.
				args[ token[ 0 ] ] = ( token.Length > 1 ) ? UnityEngine.WWW.UnEscapeURL( token[ 1 ] ) : "";
			}
		}
		
	}
}
