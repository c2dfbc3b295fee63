/*
 * Wraps WebClient to send one string upload in the background, which the caller polls through
 * IsDone before reading Response.
 */
using System;
using System.Net;
using UnityEngine;

public class RalroRoWebClient
{
    public bool IsDone = false;

    public string Response;

    private readonly WebClient webClient = new WebClient();

    public WebHeaderCollection Headers
    {
        get
        {
            return webClient.Headers;
        }
        set
        {
            // Once the upload has finished, new headers are ignored.
            if (!IsDone)
            {
                webClient.Headers = value;
            }
        }
    }

    public System.Text.Encoding Encoding
    {
        get
        {
            return webClient.Encoding;
        }
        set
        {
            webClient.Encoding = value;
        }
    }

    public void UploadStringAsync(string address, string method, string data)
    {
        // Response is set before IsDone; it stays null if the upload failed or was cancelled.
        webClient.UploadStringCompleted += (sender,args) =>
        {
            Response = args.Error == null && !args.Cancelled ? args.Result : null;

            if (webClient != null)
            {
                webClient.Dispose();
            }

            IsDone = true;
        };

        webClient.UploadStringAsync(new Uri(address), method, data);
    }
}
