// Stand-in for Unity's scene loading (UnityEngine.SceneManagement), the UI event system
// (UnityEngine.EventSystems) and UnityWebRequest (UnityEngine.Networking). The request is a real
// HTTP GET; WEBREQUEST_HOST, when set, sends it to that scheme and host (a server on this machine)
// instead of the one in the code's address.
using System;
using System.Net.Http;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>Every root object, kept ones too.</summary>
        public GameObject[] GetRootGameObjects()
        {
            return GameObject.s_roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }

        /// <summary>Destroys every root not kept, then the host builds that scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in GameObject.s_roots.ToArray())
            {
                if (!root.m_keep)
                {
                    Object.Destroy(root);
                }
            }
            EngineLoop.BuildScene?.Invoke(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        private void Awake()
        {
            current = this;
        }

        /// <summary>Whether this frame's press is on UI.</summary>
        public bool IsPointerOverGameObject()
        {
            return Input.s_overUI;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return Input.s_overUI;
        }
    }
}

namespace UnityEngine.Networking
{
    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        private string m_url;

        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { m_url = uri };
        }

        /// <summary>Finishes the request before it returns, and gives back the finished operation.</summary>
        public AsyncOperation Send()
        {
            string url = m_url;
            string host = Environment.GetEnvironmentVariable("WEBREQUEST_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                url = host.TrimEnd('/') + new Uri(m_url).PathAndQuery;
            }
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = "HTTP/1.1 " + (int)response.StatusCode;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.GetBaseException().Message;
            }
            return new AsyncOperation();
        }
    }
}
