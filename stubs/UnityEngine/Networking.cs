// Stand-in for UnityEngine.Networking: UnityWebRequestMultimedia.GetAudioClip loads a local MP3 into
// an AudioClip of its real length; the request is done when SendWebRequest returns.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public string url { get; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        internal AudioClip clip;

        internal UnityWebRequest(string url) { this.url = url; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The file loads to completion inside this call, so isDone is already true on return;
            // in Unity the request finishes on a later frame.
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            try
            {
                if (!File.Exists(path)) throw new FileNotFoundException();
                clip = AudioClip.FromMp3(path);
                result = Result.Success;
            }
            catch (FileNotFoundException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            catch (Exception ex)
            {
                result = Result.DataProcessingError;
                error = "Error decoding audio: " + ex.Message;
            }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) =>
            www.clip ?? throw new InvalidOperationException("The request did not load an audio clip: " + www.error);
    }
}
