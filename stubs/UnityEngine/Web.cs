/*
 * Stand-in for the engine's (UnityEngine's) WWW: a form posted through the framework's HTTP
 * client; a coroutine that yields it resumes once it is done.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task task;

        public WWW(string url, WWWForm form)
        {
            task = Post(url, form);
        }

        public bool isDone => task.IsCompleted;
        public string text { get; private set; } = "";
        public string error { get; private set; }

        private async Task Post(string url, WWWForm form)
        {
            try
            {
                using (var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
        }
    }
}
