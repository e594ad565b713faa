// Stand-in for the engine's network and platform bridges. WWW posts its form over HTTP for real, to the
// base address in the WWW_BASE_URL environment variable (the path of the code's URL is kept); without
// it a request fails as it would with no network. AndroidJavaClass/Object/Proxy reach C# stand-ins of
// the phone's Java side by their Java class names (stubs/Plugins). Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>Sends the request when created and waits for its answer, so it is done at once.</summary>
    public class WWW
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            var baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                error = "Cannot resolve destination host";
                return;
            }
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var target = new Uri(new Uri(baseUrl), new Uri(url).PathAndQuery);
                var response = client.PostAsync(target, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class AndroidJavaObject
    {
        internal readonly object target;
        internal readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        internal static Type JavaClass(string className) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
            ?? throw new Exception("java.lang.ClassNotFoundException: " + className);

        public void Call(string methodName, params object[] args)
        {
            var method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            method.Invoke(target, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            var member = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                ?? type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member, member.GetType()) : (T)member;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, JavaClass(className)) { }
    }

    /// <summary>A C# object that the Java side calls by method name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual object Invoke(string methodName, object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance).Invoke(this, args);
    }
}
