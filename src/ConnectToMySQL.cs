/*
 * Posts form requests to a configured URL and exposes the reply through static fields. The first
 * instance checks the URL once on Awake, with retries. Each upload sends the security code, a
 * function name and field pairs. Callers poll dataReceived, which is true for one frame after a
 * reply arrives, and read response then.
 */
using UnityEngine;
using System.Collections;

public class ConnectToMySQL : MonoBehaviour {
    public string url = string.Empty;
    public string securityCode = string.Empty;

    public static string response = string.Empty;
    public static bool dataReceived = false;
    public static ConnectToMySQL instance;

    private static WWW www;
    private static bool isConnected = false;
    private int retries = 0;

    private void Awake() {
        // If instance is null, we assume that no other object of this class has been created
        if( instance == null ) {
            instance = this;
            if( !isConnected ) {
                StartCoroutine( ConnectToServer( url, securityCode ) );
            }
        }
    }
    /// <summary>
    /// A failed request is logged, waits two seconds and tries again; retries counts failures, so
    /// there are at most three attempts in all.
    /// </summary>
    private IEnumerator ConnectToServer( string newURL, string newSecurityCode ) {
        url = newURL;
        securityCode = newSecurityCode;

        if( url != string.Empty ) {
            www = new WWW( url );

            yield return www;

            if( www.error == null ) {
                // isConnected is static, so once a check succeeds no later instance repeats it.
                isConnected = true;
            } else {
                Debug.LogError(www.error);
                yield return new WaitForSeconds( 2f );
                retries++;

                if( retries < 3 ) {
                    StartCoroutine( ConnectToServer( newURL, newSecurityCode ) );
                }
            }
        } else {
            Debug.LogError( "No URL was assigned" );
        }
    }
    private IEnumerator Connect( string function, string[] field, string[] value ) {
        WWWForm form = new WWWForm();
        form.AddField( "unitySecurityCode", securityCode );
        form.AddField( "unityFunction", function );
        for( int i = 0; i < field.Length; i++ ) {
            form.AddField( field[ i ], value[ i ] );
        }
        // Each request keeps its own www, so a newer request does not replace an older one's answer.
        WWW www = new WWW( url, form );

        yield return www;

        // The flag stays true across one yield and is then cleared, so a poller that misses that
        // frame sees no reply; response keeps the last text.
        dataReceived = true;
        response = www.text;
        yield return null;
        dataReceived = false;
    }
    private IEnumerator Connect( string function, string field, string value ) {
        WWWForm form = new WWWForm();
        form.AddField( "unitySecurityCode", securityCode );
        form.AddField( "unityFunction", function );
        form.AddField( field, value );
        WWW www = new WWW( url, form );

        yield return www;

        dataReceived = true;
        response = www.text;
        yield return null;
        dataReceived = false;

        print( "Response: " + www.text );
    }
    public void UploadData( string function, string[] fieldName, string[] fieldValue ) {
        // Names and values are paired by index, so the arrays must match in length or nothing is
        // sent.
        if( fieldName.Length == fieldValue.Length) {
            StartCoroutine( Connect( function, fieldName, fieldValue ) );
        } else {
            Debug.LogError("The arrays has to be of same length!");
        }
    }
    public void UploadData( string function, string fieldName, string fieldValue ) {
        // An empty name or value is logged and nothing is sent.
        if( fieldName != string.Empty && fieldValue != string.Empty) {
            StartCoroutine( Connect( function, fieldName, fieldValue ) );
        } else {
            Debug.LogError("The fieldName and fieldValue can not be empty!");
        }
    }
}
