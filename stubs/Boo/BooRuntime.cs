// Stand-in for the Boo and UnityScript runtime libraries (Boo.Lang, UnityScript.Lang)
// that Unity's compiler ships: only the types the scripts use, written for this project.
using System;
using System.Collections;

namespace Boo.Lang
{
	/// <summary>Boo's dictionary type: a Hashtable that takes collection initialisers.</summary>
	public class Hash : Hashtable
	{
	}

	/// <summary>Boo's callable interface.</summary>
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable array.</summary>
	public class Array : ArrayList
	{
		public int Push(object value)
		{
			Add(value);
			return Count;
		}

		/// <summary>A builtin array of the element type; ints pushed for an enum become its values.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, Count);
			for (int i = 0; i < Count; i++)
			{
				object value = this[i];
				if (type.IsEnum && value != null && !type.IsInstanceOfType(value)) value = Enum.ToObject(type, value);
				result.SetValue(value, i);
			}
			return result;
		}
	}
}
