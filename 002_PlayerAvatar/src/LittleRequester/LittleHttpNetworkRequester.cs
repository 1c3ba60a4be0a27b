/*
 * Sends JSON POST requests and image downloads as coroutines, then hands each outcome back to the
 * requester's receiver as a LittleResponse. A caller fills a LittleRequest with an address, a body
 * and a receiver, then calls SendRequest or DownloadSprite. The coroutine waits for the web
 * request and builds a response tagged with the request type and a success flag. It then passes
 * that response to the receiver's OnMessageReceived. On failure the response carries no data or
 * sprite, only result false. Requests share no state, so several can run at once and finish in any
 * order.
 */
using LittleRequester;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace LittleRequester
{
    /// <summary>
    /// Result of either kind of request: data is filled only for successful HTTP calls, and sprite
    /// only for successful downloads.
    /// </summary>
    public class LittleResponse
    {
        public string address;
        public string data;
        public Sprite sprite;
        public bool result;
        public LittleRequestType requestType;
    }
}
		
namespace LittleRequester
{
    public class LittleRequest
    {
        public string address;
        public string data;
        public ILittleReceiver sender;
    }
}
          
namespace LittleRequester
{
    public class LittleHttpNetworkRequester : Singleton<LittleHttpNetworkRequester>
    {
                            
        public void SendRequest(LittleRequest request)
        {
            // Returns at once; the receiver is called later, after the request completes or times
            // out.
            StartCoroutine(SendRequestEnumerator(request));
        }

        IEnumerator SendRequestEnumerator(LittleRequest request)
        {
            UnityWebRequest webRequest = CreateWebRequest(request.address, request.data);
            yield return webRequest.SendWebRequest();
            LittleResponse response = CreateResponseFromWebRequest(webRequest);
            SendReceivedMessage(request.sender, response);
        }

        protected LittleResponse CreateResponseFromWebRequest(UnityWebRequest webRequest)
        {
            LittleResponse response = new  LittleResponse();
            response.address = webRequest.url;
            response.requestType = LittleRequestType.HttpRequest;
            // Either error flag marks the response as failed and leaves data null, so receivers
            // should test result before reading data.
            if(webRequest.isHttpError || webRequest.isNetworkError)
            {
                response.result = false;
              
            }
            else
            {
                response.result = true;
                response.data = webRequest.downloadHandler.text;
            }
            return response;    
        }

        protected void SendReceivedMessage(ILittleReceiver receiver, LittleResponse response)
        {
            // A null receiver makes the request fire-and-forget: the response is built and then
            // dropped.
            if(receiver!=null)
            {
                receiver.OnMessageReceived(response);
            }
        }

        private UnityWebRequest CreateWebRequest( string url, string data = "")
        {
            UnityWebRequest www = new UnityWebRequest(url, "POST")
            {
                uploadHandler = new UploadHandlerRaw(CreateBodyData(data)),

                downloadHandler = new DownloadHandlerBuffer()
            };
            www.SetRequestHeader("Content-Type", "application/json");
            // The timeout is in seconds; a request still pending after five seconds is aborted and
            // reported as failed.
            www.timeout = 5;

            return www;
        }

        private byte[] CreateBodyData(string data)
        {
            byte[] bodyRaw;
            // A null or empty body is sent as a one-byte array instead of an empty one.
            if (data == null || data.Length == 0)
            {
                bodyRaw = new byte[1];
            }
            else
            {
                bodyRaw = Encoding.UTF8.GetBytes(data);
            }
            return bodyRaw;
        }

        public void DownloadSprite(LittleRequest request)
        {
            StartCoroutine(DownloadSpriteEnumerator(request));
        }

        protected IEnumerator DownloadSpriteEnumerator(LittleRequest request)
        {
            Texture2D resultTexture = null;
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(request.address);
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                // Download failures are only logged; the receiver still gets a response with
                // result false.
                Debug.Log(www.error);
            }
            else
            {
                resultTexture = DownloadHandlerTexture.GetContent(www);
            }
            LittleResponse response = CreateSpriteDownloadResponse(request, resultTexture);
            SendReceivedMessage(request.sender, response);
        }

        protected LittleResponse CreateSpriteDownloadResponse(LittleRequest request, Texture2D resultTexture)
        {
            LittleResponse response = new LittleResponse();
            response.address = request.address;
            response.requestType = LittleRequestType.SpriteDownloadRequest;
            if (resultTexture != null)
            {
                response.result = true;
                // The sprite covers the whole texture with its pivot at the centre; for example, a
                // 256x128 image gives a 256x128 rect.
                response.sprite = Sprite.Create(resultTexture, new Rect(0.0f, 0.0f, resultTexture.width, resultTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                response.result = false;
            }
            return response;
        }
    }
}
