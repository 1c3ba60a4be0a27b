using UnityEngine;

public class HttpResponse {
    public string data;

    public HttpResponseResult result;

    public HttpRequestType requestType;

    protected NetworkError networkDataAsError;

    /// This method returns a NetworkError object fill with received data from the server or
    /// an empty NetworkError object, if there were no data received.
    public NetworkError GetDataError () {
        if (networkDataAsError == null) {
            CreateErrorObjectFromReceivedData ();
        }

        return networkDataAsError;
    }

    /// This method returns an indicator if there is an error in the request response.
    /// It is mainly used for distinguishing http or network errors from data errors.
    public bool IsError () {
        if (networkDataAsError == null) {
            CreateErrorObjectFromReceivedData ();
        }

        if (networkDataAsError.result < 0 || result != HttpResponseResult.Ok) {
            return true;
        } else {
            return false;
        }
    }

    /// Returns an HttpResponseResult object that indicates the type of error of the received response.
    public HttpResponseResult GetErrorType () {
        if (networkDataAsError == null) {
            CreateErrorObjectFromReceivedData ();
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return HttpResponseResult.NetworkError;
        } else if (networkDataAsError.result < 0 || result == HttpResponseResult.HttpError) {
            return HttpResponseResult.HttpError;
        } else if (result == HttpResponseResult.NetworkError) {
            return HttpResponseResult.NetworkError;
        } else {
            return HttpResponseResult.Ok;
        }
    }

    protected void CreateErrorObjectFromReceivedData () {
        if (data == "") {
            networkDataAsError = new NetworkError ();
            networkDataAsError.result = -1;
        } else {
            networkDataAsError = JsonDecoder.FromJson<NetworkError> (data);
        }
    }
}
