/*
 * Marks interfaces that GameEventsDispatcher routes events through.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
public class GameEventAttribute : Attribute 
{
}
