/*
 * Tags a field with a Unity property attribute that carries a type and a label, both fixed when it
 * is constructed.
 */
using System;
using UnityEngine;


namespace MMT
{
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
