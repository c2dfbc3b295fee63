/*
 * Runs HTTP GET and POST calls as coroutines on CoroutineHandler and reports each outcome through
 * a callback. Each call is first registered in the shared Requests dictionary as a DisposableWWW.
 * WaitTillFinish then polls it every frame until it finishes, is cancelled or runs past
 * WaitThreshold. ProcessGETRequest or ProcessPOSTRequest sorts the outcome: failed entries are
 * disposed and removed there, and on success the callback takes the WWW out with GetResult. Every
 * public POST overload encrypts the body with CryptoHelper and stores it under the URL plus a
 * unique suffix, unless a response is wanted and the bare URL is free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RalroRo.Helpers;
using System.Text;
using RalroRo.Extensions;

public static class NetworkManager
{
    private const bool Notification = false;

    /// <summary>
    /// Sent with every POST that InitializePOSTRequest builds; the body is the UTF-8 bytes of the
    /// content, or of its encrypted form.
    /// </summary>
    public static Dictionary<string, string> baseHeader = new Dictionary<string, string>() { { "Content-Type", "text/plain; charset=UTF-8" }, };

    public static Dictionary<string, string> jsonHeader = new Dictionary<string, string>() { { "Content-Type", "application/json; charset=UTF-8" }, };

    public const string ClassName = "NetworkManager";

    /// <summary>
    /// Seconds of summed frame time that WaitTillFinish waits; a request still running after that
    /// is reported as failed, because isDone is still false.
    /// </summary>
    public const float WaitThreshold = 10.0f;

    /// <summary>
    /// Appended to the time-based suffix so that two POSTs started at the same time still get
    /// different keys; it only grows.
    /// </summary>
    private static int counter = 0;

    public class DisposableWWW
    {
        public WWW www;

        public bool disposed;

        public DisposableWWW(string url)
        {
            www = new WWW(url);
        }

        public DisposableWWW(string url, byte[] data, Dictionary<string, string> headers)
        {
            www = new WWW(url, data, headers);
        }

        public void Dispose()
        {
            www.Dispose();

            disposed = true;
        }
    }

    /// <summary>
    /// The holder array given to GET or POST is passed back to the callback unchanged, so a caller
    /// can carry its own context through the request.
    /// </summary>
    public delegate void OnHolderResult(bool success, WWW result, params object[] holder);

    public delegate void OnResult(bool success, WWW result);

    public delegate void OnWebClientResult(bool success, string result);

    /// <summary>
    /// All pending requests. GETs use the URL as key and POSTs use the URL plus a date suffix.
    /// Entries leave on failure in the Process methods, and on success through GetResult or the
    /// no-callback paths. Adding a key that is already present throws, which is why the routines
    /// check ContainsKey first.
    /// </summary>
    public static Dictionary<string, DisposableWWW> Requests = new Dictionary<string, DisposableWWW>();

    public static bool IsInternetAvailable()
    {
        // Reachability only says a network route exists, not that the server answers. When it is
        // false, the public methods call the failure callback at once, or drop the request if they
        // have none.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    private static void InitializeGETRequest(string url)
    {
        if (LogManager.Enabled(LogManager.LogType.Network))
        {
            Debug.Log("GET: " + url);
        }

        // Callers check ContainsKey first, because Dictionary.Add throws on a duplicate URL.
        Requests.Add(url, new DisposableWWW(url));
    }

    private static void InitializePOSTRequest(string url, string content, string date, bool encrypt)
    {
        if (LogManager.Enabled(LogManager.LogType.Network))
        {
            Debug.Log(string.Format("POST: {0}, date: {1},\n content: {2}", url, date, content));
        }

        // When a response is needed, date is empty and the key is the bare URL, unless a request to
        // that URL is still pending.
        Requests.Add(url + date, new DisposableWWW(url, Encoding.UTF8.GetBytes(encrypt ? CryptoHelper.Encrypt(content) : content), baseHeader));
    }

    private static IEnumerator WaitTillFinish(DisposableWWW request)
    {
        float elapsedTime = 0.0f;

        // disposed is tested first, so the WWW of a cancelled request isn't queried. At 60 fps
        // each step adds about 0.0167 s, so the loop gives up after roughly 600 frames.
        while (!request.disposed && !request.www.isDone)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= WaitThreshold)
            {
                break;
            }

            yield return null;
        }
    }

    private static void ProcessGETRequest(string url, System.Action success, System.Action error)
    {
        // Failure has three causes: disposed means cancelled, not done means the wait timed out,
        // and a non-empty error is a network or HTTP failure.
        if (Requests[url].disposed || !Requests[url].www.isDone || !string.IsNullOrEmpty(Requests[url].www.error))
        {
            if (LogManager.Enabled(LogManager.LogType.Network))
            {
                Debug.Log(string.Format("GET Failed: {0}, error message: {1}", url, Requests[url].www.error));
            }

            // Removing the entry lets the same URL be requested again; the error callback runs
            // only after that.
            Requests[url].Dispose();
            Requests.Remove(url);

            if (error != null)
            {
                error();
            }
        }
        else
        {
            if (LogManager.Enabled(LogManager.LogType.Network))
            {
                Debug.Log(string.Format("GET Success!", url, Requests[url].www.error));
            }

            // Success leaves the entry in Requests, so the success callback has to take it with
            // GetResult or remove it.
            if (success != null)
            {
                success();
            }
        }
    }

    private static void ProcessPOSTRequest(string url, System.Action success, System.Action error, string date)
    {
        // Same test as for GET, under the combined key url + date.
        if (Requests[url + date].disposed || !Requests[url + date].www.isDone || !string.IsNullOrEmpty(Requests[url + date].www.error))
        {
            if (LogManager.Enabled(LogManager.LogType.Network))
            {
                Debug.Log(string.Format("POST Failed: {0}, date: {1},\n error: {2} \n ERROR END", url, date, Requests[url + date].www.error));
            }

            Requests[url + date].Dispose();
            Requests.Remove(url + date);

            if (error != null)
            {
                error();
            }
        }
        else
        {
            if (LogManager.Enabled(LogManager.LogType.Network))
            {
                Debug.Log(string.Format("POST Success: {0}, date: {1}", url, date));
            }

            if (success != null)
            {
                success();
            }
            else
            {
                // With no success callback there is nobody to hand the WWW to, so the entry is
                // just dropped from the dictionary.
                Requests.Remove(url + date);
            }
        }
    }

    private static WWW GetResult(string key)
    {
        WWW response = Requests[key].www;

        Requests.Remove(key);

        return response;
    }

    #region GET
    private static IEnumerator GETRoutine(string url, OnResult result)
    {
        // If a GET to this URL is already pending, no request is made and result is never called.
        if (Requests.ContainsKey(url))
        {
            yield break;
        }

        InitializeGETRequest(url);

        // The wait runs as a nested coroutine on CoroutineHandler; this routine resumes only after
        // it ends.
        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url]));

        ProcessGETRequest(url,
            () =>
            {
                result(true, GetResult(url));
            },
            () =>
            {
                result(false, null);
            });
    }

    public static void GET(string url, OnResult result)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(GETRoutine(url, result));
        }
        else
        {
            result(false, null);
        }
    }

    private static IEnumerator GETRoutine(string url, OnHolderResult result, params object[] holder)
    {
        if (Requests.ContainsKey(url))
        {
            yield break;
        }

        InitializeGETRequest(url);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url]));

        ProcessGETRequest(url,
            () =>
            {
                result(true, GetResult(url), holder);
            },
            () =>
            {
                result(false, null, holder);
            });
    }

    public static void GET(string url, OnHolderResult result, params object[] holder)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(GETRoutine(url, result,holder));
        }
        else
        {
            result(false, null, holder);
        }
    }

    /// <summary>
    /// GET with no callback; nothing is reported on success or on failure.
    /// </summary>
    private static IEnumerator GETRoutine(string url, bool needresponse = true)
    {
        if (Requests.ContainsKey(url))
        {
            yield break;
        }

        InitializeGETRequest(url);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url]));

        ProcessGETRequest(url,
            () =>
            {
                // With needresponse true the entry stays under its URL after success, and while it
                // stays there every later GET to that URL returns at once.
                if (!needresponse)
                {
                    Requests.Remove(url);
                }
            },
            null);
    }

	/// <summary>
	/// When offline this does nothing.
	/// </summary>
	public static void GET(string url, bool needresponse = true)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(GETRoutine(url, needresponse));
        }
    }
    #endregion GET
    #region POST
    private static IEnumerator POSTRoutine(string url, string content, bool needresponse = false, bool encrypt = true)
    {
        string date = string.Empty;

        // Choosing the key: needresponse false always gets a unique suffix, while true uses the
        // bare URL unless it is taken. Two needresponse-true posts to the same URL are keyed url
        // and url + suffix.
        if (!needresponse || Requests.ContainsKey(url))
        {
            date = DateHelper.GetRealTime() + counter;

            counter++;
        }

        InitializePOSTRequest(url, content, date, encrypt);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url + date]));

        // With both callbacks null, success only drops the entry and failure disposes and drops
        // it.
        ProcessPOSTRequest(url, null, null, date);
    }

    public static void POST(string url, string content, bool needresponse = false)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(POSTRoutine(url, content, needresponse));
        }
    }

    private static IEnumerator POSTRoutine(string url, string content, System.Action success, bool needresponse = false, bool encrypt = true)
    {
        string date = string.Empty;

        if (!needresponse || Requests.ContainsKey(url))
        {
            date = DateHelper.GetRealTime() + counter;

            counter++;
        }

        InitializePOSTRequest(url, content, date, encrypt);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url + date]));

        ProcessPOSTRequest(url,
            () =>
            {
                // The WWW is taken out and discarded; the caller only learns that the POST
                // succeeded.
                GetResult(url + date);

                success();
            }, null, date);
    }

    /// <summary>
    /// error is called only when offline. A request that fails once sent is disposed and removed
    /// without calling either callback.
    /// </summary>
    public static void POST(string url, string content, System.Action success, System.Action error, bool needresponse = false)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(POSTRoutine(url, content, success, needresponse));
        }
        else
        {
            error();
        }
    }

    private static IEnumerator POSTRoutine(string url, string content, OnResult result, bool needresponse = false, bool encrypt = true)
    {
        string date = string.Empty;

        if (!needresponse || Requests.ContainsKey(url))
        {
            date = DateHelper.GetRealTime() + counter;

            counter++;
        }

        InitializePOSTRequest(url, content, date, encrypt);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url + date]));

        ProcessPOSTRequest(url,
            () =>
            {
                result(true, GetResult(url + date));
            },
            () =>
            {
                result(false, null);
            }, date);
    }

    public static void POST(string url, string content, OnResult result, bool needresponse = false)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(POSTRoutine(url, content, result, needresponse));
        }
        else
        {
            result(false, null);
        }
    }

    /// <summary>
    /// The optional flags come before params holder, so the public overloads pass encrypt as true
    /// explicitly to reach holder.
    /// </summary>
    private static IEnumerator POSTRoutine(string url, string content, OnHolderResult result, bool needresponse = false, bool encrypt = true, params object[] holder)
    {
        string date = string.Empty;

        if (!needresponse || Requests.ContainsKey(url))
        {
            date = DateHelper.GetRealTime() + counter;

            counter++;
        }

        InitializePOSTRequest(url, content, date, encrypt);

        yield return CoroutineHandler.Instance.StartCoroutine(WaitTillFinish(Requests[url + date]));

        ProcessPOSTRequest(url,
            () =>
            {
                result(true, GetResult(url + date), holder);
            },
            () =>
            {
                result(false, null, holder);
            }, date);
    }

    public static void POST(string url, string content, OnHolderResult result, bool needresponse = false, params object[] holder)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(POSTRoutine(url, content, result, needresponse, true, holder));
        }
        else
        {
            result(false, null, holder);
        }
    }

    /// <summary>
    /// Disposes only the entry under this exact key, so suffixed POST keys aren't matched by a bare
    /// URL. The waiting routine stops on its next frame, and its Process call reports failure and
    /// removes the entry.
    /// </summary>
    public static void CANCEL(string url)
    {
        if (Requests.ContainsKey(url))
        {
            Requests[url].Dispose();
        }
    }

    /// <summary>
    /// Same as the overload above with needresponse false, so the POST always gets a unique key.
    /// </summary>
    public static void POST(string url, string content, OnHolderResult result, params object[] holder)
    {
        if (IsInternetAvailable())
        {
            CoroutineHandler.Instance.StartCoroutine(POSTRoutine(url, content, result, false, true, holder));
        }
        else
        {
            result(false, null, holder);
        }
    }

    #endregion POST
}
