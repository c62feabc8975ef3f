// STAND-IN: the browser engine behind System.Windows.Forms.WebBrowser under Mono.
// On Windows the control is driven by IE, and Mono's default engine (Gecko) is not in Debian.
// Mono loads this assembly instead when MONO_BROWSER_ENGINE=webkit. It renders nothing: it
// fetches a page (WebClient, so http_proxy is honoured; or a file:// URL), parses it with
// HtmlAgilityPack and hands out the read-only DOM that the program walks, shaped as IE shows it.
// Members that nothing calls throw NotSupportedException.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;
using HAP = HtmlAgilityPack;

#pragma warning disable 67 // events the stand-in never raises

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		static NotSupportedException No => new NotSupportedException();

		Node document;
		string pendingUrl;
		System.Windows.Forms.Timer loader;

		/// <summary>
		/// The handle, width and height are ignored and no view is created, so nothing is drawn
		/// into the control, unlike a real engine, which renders the page into that window.
		/// </summary>
		public bool Load(IntPtr handle, int width, int height)
		{
			loader = new System.Windows.Forms.Timer { Interval = 1 };
			loader.Tick += (s, e) => { loader.Stop(); LoadPage(pendingUrl); };
			Initialized = true;
			return true;
		}

		// Like a real engine, the page loads after Go returns, on the UI thread's message loop.
		public void Go(string url)
		{
			pendingUrl = string.IsNullOrEmpty(url) ? "about:blank" : url;
			loader.Start();
		}

		void LoadPage(string url)
		{
			string html;
			// A page that cannot be fetched raises no load event at all, whereas a real engine
			// reports a failed navigation; the control stays on its previous document.
			try { html = Fetch(url); }
			catch (WebException) { return; } // the page never completes, as on a dead address
			LoadStarted?.Invoke(this, new LoadStartedEventArgs(url, ""));
			LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url));
			var page = new HAP.HtmlDocument { OptionOutputUpperCase = true };
			page.LoadHtml(html);
			document = new Node(page.DocumentNode, url);
			LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
		}

		static string Fetch(string url)
		{
			if (url == "about:blank")
				return "<html><head></head><body></body></html>";
			Uri uri = new Uri(url);
			if (uri.IsFile)
				return File.ReadAllText(uri.LocalPath);
			using (var client = new WebClient { Encoding = Encoding.UTF8 })
				return client.DownloadString(uri);
		}

		public IDocument Document => document;
		public INavigation Navigation => this;
		public bool Initialized { get; private set; }
		public bool Offline { get; set; }
		public void Go(string url, LoadFlags flags) => Go(url);
		public void Stop() { loader.Stop(); }
		public void Shutdown() { loader.Dispose(); }
		public void Activate() { }
		public void Deactivate() { }
		public void Resize(int width, int height) { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }

		public IWindow Window => throw No;
		public void ExecuteScript(string script) => throw No;
		public void Render(byte[] data) => throw No;
		public void Render(string html) => throw No;
		public void Render(string html, string uri, string contentType) => throw No;
		/// <summary>
		/// No history is kept: CanGoBack and CanGoForward are always false and Back and Forward do
		/// nothing, unlike a real engine, which records each loaded page.
		/// </summary>
		public bool CanGoBack => false;
		public bool CanGoForward => false;
		public int HistoryCount => 0;
		public bool Back() => false;
		public bool Forward() => false;
		public void Go(int index) => throw No;
		public void Go(int index, bool relative) => throw No;
		public void Home() => throw No;
		public void Reload() => throw No;
		// Mono's control asks for "reload if expired" (None) whenever the form's Enabled changes, as when a
		// MessageBox shows; this engine keeps no cache, so a loaded page never expires and nothing reloads.
		public void Reload(ReloadOption option) { if (option != ReloadOption.None) throw No; }

		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event EventHandler Focus;
		public event NodeEventHandler KeyDown, KeyPress, KeyUp;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		public event LoadStartedEventHandler LoadStarted;
		public event NodeEventHandler MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event StatusChangedEventHandler StatusChanged;
	}

	/// <summary>One parsed node, seen as the document (the root) or as an element.</summary>
	class Node : IDocument, IElement
	{
		static NotSupportedException No => new NotSupportedException();

		readonly HAP.HtmlNode node;
		readonly string url;

		public Node(HAP.HtmlNode node, string url)
		{
			this.node = node;
			this.url = url;
		}

		public IElementCollection GetElementsByTagName(string name)
		{
			var list = new Elements();
			foreach (var it in node.Descendants().Where(n => n.NodeType == HAP.HtmlNodeType.Element && string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase)))
				list.Add(new Node(it, url));
			return list;
		}

		// IE exposes the class attribute under its DOM property name.
		public string GetAttribute(string name)
		{
			if (string.Equals(name, "classname", StringComparison.OrdinalIgnoreCase))
				name = "class";
			var attribute = node.Attributes[name];
			return attribute == null ? "" : HAP.HtmlEntity.DeEntitize(attribute.Value);
		}

		public bool HasAttribute(string name) => throw No;
		public string Url => url;
		public string TagName => throw No;
		/// <summary>
		/// Unlike a browser's innerText, which follows the rendered layout, every run of
		/// whitespace, line breaks included, becomes one space and the ends are trimmed.
		/// </summary>
		public string InnerText { get => Regex.Replace(HAP.HtmlEntity.DeEntitize(node.InnerText), @"\s+", " ").Trim(); set => throw No; }
		public string OuterText { get => InnerText; set => throw No; }
		public string InnerHTML { get => throw No; set => throw No; }
		public string OuterHTML { get => Write(node); set => throw No; }

		// IE writes tag names in upper case (the document is parsed with OptionOutputUpperCase).
		static string Write(HAP.HtmlNode it)
		{
			var writer = new StringWriter();
			it.WriteTo(writer);
			return writer.ToString();
		}

		public override bool Equals(object obj) => obj is Node other && other.node == node;
		public override int GetHashCode() => node.GetHashCode();

		public IElement DocumentElement => throw No;
		public IElement Body => throw No;
		public string Title { get => throw No; set => throw No; }

		// INode
		public INode AppendChild(INode child) => throw No;
		/// <summary>
		/// Handlers are accepted and dropped, so DOM events never reach the program, unlike a real
		/// engine, which calls them when the page fires the event.
		/// </summary>
		public void AttachEventHandler(string eventName, Delegate handler) { }
		public void AttachEventHandler(string eventName, EventHandler handler) { }
		public void DetachEventHandler(string eventName, Delegate handler) { }
		public void DetachEventHandler(string eventName, EventHandler handler) { }
		public void FireEvent(string eventName) => throw No;
		public INode InsertBefore(INode newChild, INode refChild) => throw No;
		public INode RemoveChild(INode child) => throw No;
		public INode ReplaceChild(INode newChild, INode oldChild) => throw No;
		public IntPtr AccessibleObject => throw No;
		public IAttributeCollection Attributes => throw No;
		public INodeList ChildNodes => throw No;
		public INode FirstChild => throw No;
		public INode LastChild => throw No;
		public string LocalName => throw No;
		public INode Next => throw No;
		public IDocument Owner => throw No;
		public INode Parent => throw No;
		public INode Previous => throw No;
		public NodeType Type => throw No;
		public string Value { get => throw No; set => throw No; }
		public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;

		// IDocument
		public IAttribute CreateAttribute(string name) => throw No;
		public IElement CreateElement(string tagName) => throw No;
		public IElement GetElement(int x, int y) => throw No;
		public IElement GetElementById(string id) => throw No;
		public string InvokeScript(string script) => throw No;
		public void Write(string text) => throw No;
		public IElement Active => throw No;
		public string ActiveLinkColor { get => throw No; set => throw No; }
		public IElementCollection Anchors => throw No;
		public IElementCollection Applets => throw No;
		public string BackColor { get => throw No; set => throw No; }
		public string Background { get => throw No; set => throw No; }
		public string Charset { get => throw No; set => throw No; }
		public string Cookie { get => throw No; set => throw No; }
		public IDocumentType DocType => throw No;
		public string Domain => throw No;
		public string ForeColor { get => throw No; set => throw No; }
		public IElementCollection Forms => throw No;
		public IElementCollection Images => throw No;
		public IDOMImplementation Implementation => throw No;
		public string LinkColor { get => throw No; set => throw No; }
		public IElementCollection Links => throw No;
		public IStylesheetList Stylesheets => throw No;
		public string VisitedLinkColor { get => throw No; set => throw No; }
		public IWindow Window => throw No;
		public event EventHandler LoadStopped;

		// IElement
		public IElement AppendChild(IElement child) => throw No;
		public void Blur() => throw No;
		public void Focus() => throw No;
		public void ScrollIntoView(bool alignWithTop) => throw No;
		public void SetAttribute(string name, string value) => throw No;
		public IElementCollection All => throw No;
		public IElementCollection Children => throw No;
		public int ClientHeight => throw No;
		public int ClientWidth => throw No;
		public Stream ContentStream => throw No;
		public bool Disabled { get => throw No; set => throw No; }
		public int OffsetHeight => throw No;
		public int OffsetLeft => throw No;
		public IElement OffsetParent => throw No;
		public int OffsetTop => throw No;
		public int OffsetWidth => throw No;
		public int ScrollHeight => throw No;
		public int ScrollLeft { get => throw No; set => throw No; }
		public int ScrollTop { get => throw No; set => throw No; }
		public int ScrollWidth => throw No;
		public string Style { get => throw No; set => throw No; }
		public int TabIndex { get => throw No; set => throw No; }
	}

	class Elements : ArrayList, IElementCollection
	{
		IElement IElementCollection.this[int index] { get => (IElement)this[index]; set => this[index] = value; }
		INode INodeList.this[int index] { get => (INode)this[index]; set => this[index] = value; }
	}
}
