/*
 * Records and queries the student's last homepage visit, kept in PlayerPrefs as the DateTime tick
 * count written as a decimal string. A missing or unparsable value reads as no visit, so
 * GetIsFirstVisit then returns true and GetVisitedToday returns false.
 */
using System;
using UnityEngine;

namespace CYDAVIK.StudentHomepage.V1
{
	public static class SHPPrefs
	{
		const string KEY = "SHPPrefs";

		public static void LogVisited()
		{
			var today = DateTime.Now;
			PlayerPrefs.SetString(KEY, today.Ticks.ToString());
		}

		public static bool GetVisitedToday()
		{
			var today = DateTime.Now;
			var lastVisit = GetLastDayVisited();

			// Compares the local calendar day, month and year, so a visit late yesterday does not
			// count as today.
			return (lastVisit != null) && 
				today.Day == lastVisit.Value.Day && 
				today.Month == lastVisit.Value.Month && 
				today.Year == lastVisit.Value.Year;
		}

		public static bool GetIsFirstVisit()
		{
			var lastVisit = GetLastDayVisited();
			return lastVisit == null;
		}

		public static DateTime? GetLastDayVisited()
		{
			var ticks = PlayerPrefs.GetString(KEY, string.Empty);
			if (string.IsNullOrEmpty(ticks))
			{
				return null;
			}

			long parsedTicks;
			if (!long.TryParse(ticks, out parsedTicks))
			{
				return null;
			}

			return new DateTime(parsedTicks);
		}
	}
}
