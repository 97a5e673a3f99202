// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient, on another thread; the player loop waits for it at each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string>> m_files = new List<Tuple<string, byte[], string>>();
        readonly string m_boundary = "standin" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            m_files.Add(Tuple.Create(fieldName, contents, fileName));
        }

        // Url-encoded fields, or multipart when the form carries binary data.
        public Dictionary<string, string> headers
        {
            get
            {
                string type = m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_boundary + "\"";
                return new Dictionary<string, string> { { "Content-Type", type } };
            }
        }

        public byte[] data
        {
            get
            {
                if (m_files.Count == 0)
                {
                    return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? string.Empty))));
                }
                MemoryStream body = new MemoryStream();
                foreach (KeyValuePair<string, string> field in m_fields)
                {
                    Write(body, "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
                }
                foreach (Tuple<string, byte[], string> file in m_files)
                {
                    Write(body, "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Item1 + "\"; filename=\"" + file.Item3 + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    body.Write(file.Item2, 0, file.Item2.Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + m_boundary + "--\r\n");
                return body.ToArray();
            }
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_transfer;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        // A GET, or a POST when there is post data.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Player.Mapped(url));
            string contentType = null;
            foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
            {
                if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = header.Value;
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
            }
            m_transfer = Task.Run(() => Transfer(request));
            Player.s_transfers.Add(m_transfer);
        }

        async Task Transfer(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(request))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_transfer.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        // Null when the transfer succeeded.
        public string error
        {
            get { return isDone ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? m_bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // The answer decoded as an image; a texture that does not decode stays an 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(8, 8);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        /// <summary>
        /// Does nothing in this stub. Unity's Dispose frees the request and stops a download that
        /// is still running.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
