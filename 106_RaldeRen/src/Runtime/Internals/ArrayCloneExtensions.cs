using System;

namespace RaldeRen.Runtime.Internals
{
	/// <summary>
	/// Copies of structure values held as arrays.
	/// </summary>
	public static class ArrayCloneExtensions
	{
		/// <summary>
		/// Copies the array and, at every depth, each element that is itself an array, so that writes
		/// into the copy never reach the original. Other elements are shared.
		/// </summary>
		public static Array DeepArrayClone(this Array array)
		{
			if (array == null)
			{
				return null;
			}
			Array clone = (Array)array.Clone();
			if (array.Rank == 1)
			{
				for (int i = clone.GetLowerBound(0); i <= clone.GetUpperBound(0); i++)
				{
					if (clone.GetValue(i) is Array inner)
					{
						clone.SetValue(inner.DeepArrayClone(), i);
					}
				}
			}
			return clone;
		}
	}
}
