/*
 * Turns each element of a LitJson array into a value of enum type T by parsing the element's
 * string form.
 */
using System;
using System.Collections.Generic;
using LitJson;


	 public static class JSONNodeExtensions 
	{
		public static List<T> ParseToEnumList<T>(this JsonData data)
		{
			List<T> enumList = new List<T>();
			foreach (var jsonValue in data)
			{
				enumList.Add((T) Enum.Parse(typeof(T), jsonValue.ToString()));
			}
			return enumList;
		}
	}
