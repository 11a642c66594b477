// Stand-in for the embedded Chromium-based web renderer, which no package registry serves.
// It loads and runs nothing: WebControl only shows the address it holds, a new Source raises
// DocumentReady at once, and every script answers a JSObject that records the calls made on it
// (name and arguments), so what the program pushes to a page can be read back.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Dynamic;
using System.Globalization;
using System.Windows.Forms;
using Awesomium.Core;

namespace Awesomium.Core
{
    public delegate void UrlEventHandler(object sender, UrlEventArgs e);
    public delegate void ShowCreatedWebViewEventHandler(object sender, ShowCreatedWebViewEventArgs e);
    public delegate void DownloadEventHandler(object sender, DownloadEventArgs e);

    public class UrlEventArgs : EventArgs
    {
        public UrlEventArgs(Uri url) { Url = url; }
        public Uri Url { get; }
    }

    public class ShowCreatedWebViewEventArgs : EventArgs
    {
        public Uri TargetURL { get; }
    }

    public class DownloadEventArgs : EventArgs
    {
        public Uri Url { get; }
    }

    public class WebConfig
    {
        public string PluginsPath { get; set; }
    }

    /// <summary>Process-wide renderer settings; nothing here starts a renderer.</summary>
    public static class WebCore
    {
        public static WebConfig Configuration { get; } = new WebConfig();
        public static IResourceInterceptor ResourceInterceptor { get; set; }
        public static event DownloadEventHandler Download;

        public static void Initialize(WebConfig config, bool start) { }

        public static void Shutdown() { }
    }

    public interface IResourceInterceptor
    {
        ResourceResponse OnRequest(ResourceRequest request);
        bool OnFilterNavigation(NavigationRequest request);
    }

    public class ResourceRequest
    {
        public NameValueCollection ExtraHeaders { get; } = new NameValueCollection();

        public void AppendExtraHeader(string name, string value) { ExtraHeaders.Add(name, value); }
    }

    public class ResourceResponse { }

    public class NavigationRequest { }

    /// <summary>A script value: text, number, script object or array.</summary>
    public struct JSValue
    {
        private readonly object value;

        private JSValue(object value) { this.value = value; }

        public static implicit operator JSValue(string s) { return new JSValue(s); }
        public static implicit operator JSValue(double d) { return new JSValue(d); }
        public static implicit operator JSValue(JSObject o) { return new JSValue(o); }
        public static explicit operator JSObject(JSValue v) { return v.value as JSObject; }
        public static explicit operator JSValue[](JSValue v) { return v.value as JSValue[] ?? new JSValue[0]; }

        public override string ToString() { return Convert.ToString(value, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// A script object that runs nothing. Each call made on it, directly or through the C#
    /// binder, is kept in Calls as the member name and its arguments; a member read answers
    /// another such object (one per name).
    /// </summary>
    public class JSObject : DynamicObject
    {
        private readonly Dictionary<string, JSObject> members = new Dictionary<string, JSObject>();

        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public JSValue this[string name]
        {
            get { return Member(name); }
        }

        public JSValue Invoke(string name, params JSValue[] args)
        {
            Record(name, Array.ConvertAll(args, a => (object)a));
            return default(JSValue);
        }

        public void InvokeAsync(string name, params JSValue[] args)
        {
            Invoke(name, args);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = Member(binder.Name);
            return true;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            Record(binder.Name, args);
            result = null;
            return true;
        }

        private JSObject Member(string name)
        {
            JSObject member;
            if (!members.TryGetValue(name, out member))
                members[name] = member = new JSObject();
            return member;
        }

        private void Record(string name, object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(name, args));
        }
    }
}

namespace Awesomium.Windows.Forms
{
    /// <summary>Shows the address it holds; each script text answers its own recording JSObject.</summary>
    public class WebControl : Control
    {
        private readonly Dictionary<string, JSObject> scripts = new Dictionary<string, JSObject>();
        private Uri source;

        public event UrlEventHandler DocumentReady;
        public event ShowCreatedWebViewEventHandler ShowCreatedWebView;

        public WebControl(IContainer container)
        {
            container?.Add(this);
        }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                scripts.Clear();
                Invalidate();
                DocumentReady?.Invoke(this, new UrlEventArgs(value));
            }
        }

        public bool IsLive
        {
            get { return !IsDisposed; }
        }

        /// <summary>No view here is a child of another view.</summary>
        public WebControl ParentView
        {
            get { return null; }
        }

        public JSValue ExecuteJavascriptWithResult(string script)
        {
            JSObject result;
            if (!scripts.TryGetValue(script, out result))
                scripts[script] = result = new JSObject();
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, source == null ? "" : source.ToString(), Font, new Point(4, 4), ForeColor);
        }
    }
}
