/*
 * Pairs a value with a display name for list controls: ToString returns the name, while equality
 * and the hash code depend only on the value.
 */
using System;

namespace Neurotec.Samples
{
	public class Wrapper<wrapperType>
	{
		private wrapperType _value;
		private string _displayName;
		public wrapperType Value
		{
			get
			{
				return _value;
			}
		}

		public Wrapper(wrapperType value, string displayName)
		{
			_value = value;
			_displayName = displayName;
		}

		public override string ToString()
		{
			return _displayName;
		}

		/// <summary>
		/// Matches another wrapper by value, or a raw value directly. A null argument equals a
		/// wrapper whose value is null.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Wrapper<wrapperType>)
			{
				Wrapper<wrapperType> wrapper = obj as Wrapper<wrapperType>;

				return Equals(wrapper._value, _value);
			}
			if (obj != null)
			{
				return obj.Equals(_value);
			}

			if (_value == null)
				return true;
			return _value.Equals(obj);
		}

		public override int GetHashCode()
		{
			return _value == null ? 0 : _value.GetHashCode();
		}
	}
}
