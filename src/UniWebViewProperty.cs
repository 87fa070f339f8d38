using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Norlatro adjustment: add the possibility to retrieve click on ad in javascript return
/// </summary>
public class NorlatroWebView : UniWebView {
  public delegate void AdClickedDelegate(UniWebView webView, UniWebViewMessage message);
  public event AdClickedDelegate OnAdClicked;

  /// <summary>
  /// Builds the message even from a malformed string; subscribers then see null path and args.
  /// </summary>
  private void AdClicked(string rawMessage) {
    UniWebViewMessage message = new UniWebViewMessage(rawMessage);
    if (OnAdClicked != null) OnAdClicked(this, message);
  }
}

/// <summary>
/// Determine the edges to be inset.
/// </summary>
[Serializable]
public class UniWebViewEdgeInsets {
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		this.top = aTop;
		this.left = aLeft;
		this.bottom = aBottom;
		this.right = aRight;
	}

	public override int GetHashCode() {
		return (top+left+bottom+right).GetHashCode();
	}
		
	public override bool Equals(object obj) {		
		if (obj == null || GetType() != obj.GetType())
			return false;
		
		UniWebViewEdgeInsets otherObject = (UniWebViewEdgeInsets)obj;
		return top == otherObject.top && left == otherObject.left 
			&& bottom == otherObject.bottom && right == otherObject.right;
	}
	
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// ReferenceEquals avoids recursing into this operator; two nulls compare equal.
		if (ReferenceEquals(inset1, null))
			return ReferenceEquals(inset2, null);
		return inset1.Equals(inset2);
	}
	
	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !(inset1 == inset2);
	}
}

/// <summary>
/// This class represents a incoming message from web content.
/// </summary>
public struct UniWebViewMessage {

	/// <summary>
	/// Scheme of the message. It stands for "KEY" for a message pass from
	/// {key}//{path}?{args}
	/// </summary>
	/// <value>The scheme.</value>
	public String scheme {
		get;
		private set;
	}

	/// <summary>
	/// Path of the message. It stands for "PATH" for a message pass from
	/// {key}//{path}?{args}
	/// </summary>
	/// <value>The path.</value>
	public String path {
		get;
		private set;
	}

	/// <summary>
	/// Arguments of the message. It stands for "ARGUMENTS" for a message pass from
	/// {key}//{path}?{args}
	/// There arguments is constructured by a dictionary.
	/// </summary>
	/// <value>The arguments.</value>
	public Dictionary<String, String> args {
		get;
		private set;
	}

	/// <summary>
	/// The raw java script message. It is the raw string passed from message source in javaScript.
	/// All scheme, path, args parsed from this rawMessage.
	/// </summary>
	/// <value>The raw message.</value>
	public String rawMessage {
		get;
		private set;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="UniWebViewMessage"/> struct.
	/// </summary>
	/// <param name="rawMessage">Raw message in an <b>String</b> format.</param>
	public UniWebViewMessage(String rawMessage) {
		this.rawMessage = rawMessage;

		string[] components = rawMessage.Split(new string[]{"://"}, StringSplitOptions.None);
		if (components.Length >= 2) {
			scheme = components [0];

			string restPart = String.Empty;
			// Any later "://" is dropped when the rest is joined back.
			for (int i=1; i<components.Length; i++) {
				restPart+=components[i];
			}

			string[] pAAComponents = restPart.Split(new char[]{'?'});
			// Trailing slashes are trimmed so "close/" matches "close".
			path = pAAComponents [0].TrimEnd(new char[]{ '/' });

			// Never null once a scheme is found, even without a query.
			args = new Dictionary<string, string>();
			if (pAAComponents.Length > 1) {
				string[] argsComponents = pAAComponents [1].Split(new char[]{'&'});
				foreach (var result in argsComponents) {
					string[] keyvalueComponents = result.Split(new char[]{'='});
					// Pieces with no '=' are skipped; a repeated key keeps its last value, and
					// only the value is unescaped.
					if (keyvalueComponents.Length > 1) {
						args[keyvalueComponents[0]] = WWW.UnEscapeURL(keyvalueComponents[1]);
					}
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
