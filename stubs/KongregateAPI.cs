/*
 * Stand-in for the web portal's stats service (not the service itself): keeps every submission,
 * readable in Submissions, and prints it.
 */
using System;
using System.Collections.Generic;

public static class KongregateAPI
{
	public static readonly List<KeyValuePair<string, long>> Submissions = new List<KeyValuePair<string, long>>();

	public static void Submit(string statName, long value)
	{
		Submissions.Add(new KeyValuePair<string, long>(statName, value));
		Console.WriteLine("stat: " + statName + " = " + value);
	}
}
