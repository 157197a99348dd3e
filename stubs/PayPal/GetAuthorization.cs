// Stand-in for the PayPal shop's GetAuthorization (the OAuth access-token request to PayPal): no PayPal server is reached here, so the request always ends in an error.
using System.Collections;
using UnityEngine;

public class GetAuthorization : MonoBehaviour
{
    [System.Serializable] public class Success { public string access_token = ""; }
    [System.Serializable] public class Error { public string message = ""; }

    public Success API_Success = new Success();
    public Error API_Error = new Error();

    IEnumerator Start()
    {
        yield return null;
        API_Error.message = "PayPal authorization is not available here";
    }
}
