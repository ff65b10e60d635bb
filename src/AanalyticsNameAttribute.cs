/*
 * Attribute that holds a tag string to use as an enum member's analytics name.
 */
using System;

public class AanalyticsNameAttribute : Attribute
{
	public AanalyticsNameAttribute(string tag)
	{
		Tag = tag;
	}

	public string Tag { get; private set; }
}
