using System;
using UnityEngine;


namespace MMT
{
	/// <summary>
	/// Holds a type and label; private setters fix both at construction.
	/// </summary>
	public class StreamingAssetsLinkAttribute : PropertyAttribute
	{
		public System.Type LinkType { get; private set; }
		public string Label { get; private set; }

		public StreamingAssetsLinkAttribute(System.Type a_type, string a_label)
		{
			LinkType = a_type;
			Label = a_label;
		}
	}
}
