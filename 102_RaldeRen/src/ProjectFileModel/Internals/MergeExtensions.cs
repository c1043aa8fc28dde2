/*
 * Merges a right-hand object into a left-hand one in place and returns the left. Types
 * implementing IMergable<T> or IMergable merge themselves. Otherwise the two objects must share a
 * runtime type and a GetName value. Lists are merged item by item, matched by name. Other objects
 * are merged property by property through reflection, using a MergeStrategy chosen per object.
 * MergeIncludes loads each included project file and merges it into the including project.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections;
	using System.IO;

	public static class MergeExtensions
	{
		public static T Merge<T>(this T lhObject, T rhObject, MergeStrategy strategy)
		{
			// A fixed strategy is wrapped in a function that ignores the object it is given.
			return lhObject.Merge(rhObject, (lhObj) => strategy);
		}
		
		public static T Merge<T>(this T lhObject, T rhObject, Func<object, MergeStrategy> getStrategyFunc)
		{
			if (rhObject == null)
			{
				return lhObject;
			}

			// The strategy is requested for the left object, and recursive calls request it again,
			// so the function can vary it per nested object.
			var strategy = getStrategyFunc(lhObject);
			var mergeable = lhObject as IMergable<T>;
			if (mergeable != null)
			{
				mergeable.Merge(rhObject, strategy);
				return lhObject;
			}

			return (T)MergeObject(lhObject, rhObject, getStrategyFunc);
		}

		private static object MergeObject(this object lhObject, object rhObject, Func<object, MergeStrategy> getStrategyFunc)
		{
			if (rhObject == null)
			{
				return lhObject;
			}

			var strategy = getStrategyFunc(lhObject);
			var mergeable = lhObject as IMergable;
			if (mergeable != null)
			{
				mergeable.Merge(rhObject, strategy);
				return mergeable;
			}

			var leftType = lhObject.GetType();
			var rightType = rhObject.GetType();

			// Differing types or names leave the left object untouched, and the right object is
			// discarded.
			if (leftType != rightType)
			{
				return lhObject;
			}

			var leftName = lhObject.GetName();
			var rightName = rhObject.GetName();

			if (leftName != rightName)
			{
				return lhObject;
			}

			if (TryMergeList(lhObject, rhObject, getStrategyFunc))
			{
				return lhObject;
			}

			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.GetProperty;

			// A fresh instance supplies each property's default value. Activator.CreateInstance
			// needs a public parameterless constructor.
			var dummyObject = Activator.CreateInstance(leftType);
			foreach (PropertyInfo propertyInfo in leftType.GetProperties(flags))
			{
				if (!propertyInfo.CanRead)
				{
					continue;
				}
				if (propertyInfo.CheckIgnore())
				{
					continue;
				}
				// List-valued properties are merged into the existing left list even when the
				// property has no setter.
				var leftValue = propertyInfo.GetValue(lhObject, null);
				var rightValue = propertyInfo.GetValue(rhObject, null);

				// try to merge list
				if (TryMergeList(leftValue, rightValue, getStrategyFunc))
				{
					continue;
				}

				if (!propertyInfo.CanWrite)
				{
					continue;
				}

				if (propertyInfo.GetSetMethod() == null)
				{
					continue;
				}

				var defaultValue = propertyInfo.GetValue(dummyObject, null);
				// try to merge simple type
				if (XamlSerializer.IsConvertibleType(propertyInfo.PropertyType) || propertyInfo.PropertyType == typeof(object))
				{
					var newValue = MergeSimple(leftValue, rightValue, defaultValue, strategy);
					propertyInfo.SetValue(lhObject, newValue, null);
					continue;
				}

				// merge complex type
				{
					// A left value that is null or still at its default is replaced by the right value outright.
					// Otherwise the two values are merged recursively.
					propertyInfo.SetValue(lhObject, leftValue == null || leftValue.Equals(defaultValue) ? rightValue : MergeObject(leftValue, rightValue, getStrategyFunc), null);
				}
			}
			return lhObject;
		}

		private static bool TryMergeList(object lhValue, object rhValue, Func<object, MergeStrategy> getStrategyFunc)
		{
			// The result is false only when the left value is not a list. A right value that is
			// null or not a list counts as handled, with nothing to add.
			var lhList = lhValue as IList;
			if (lhList == null)
			{
				return false;
			}

			var rhList = rhValue as IList;
			if (rhList == null)
			{
				return true;
			}

			// A right item with no left item of the same name is appended as the same instance. A
			// match is merged recursively.
			foreach (var item in rhList)
			{
				var name = item.GetName();
				var itemLeft = lhList.Find(name);

				if (itemLeft == null)
				{
					lhList.Add(item);
				}
				else
				{
					MergeObject(itemLeft, item, getStrategyFunc);
				}
			}

			return true;
		}

		/// <summary>
		/// With a default of 0: under PreferLeft, left 0 and right 5 give 5, while left 3 gives 3.
		/// Under PreferRight, left 3 and right 0 give 3. ForceRight returns right even when it is
		/// null. Any other strategy keeps left.
		/// </summary>
		private static object MergeSimple(object lhValue, object rhValue, object defaultValue, MergeStrategy strategy)
		{
			switch (strategy)
			{
				case MergeStrategy.PreferLeft:
					{
						if (lhValue == null || lhValue.Equals(defaultValue))
						{
							return rhValue;
						}
						break;
					}
				case MergeStrategy.PreferRight:
					{
						if (rhValue != null && !rhValue.Equals(defaultValue))
						{
							return rhValue;
						}
						break;
					}
				case MergeStrategy.LeaveLeft:
					{
						return lhValue;
					}
				case MergeStrategy.ForceRight:
					{
						return rhValue;
					}
			}

			return lhValue;
		}

		/// <summary>
		/// An ignored property is skipped entirely, including list merging.
		/// </summary>
		private static bool CheckIgnore(this PropertyInfo propertyInfo)
		{
			var attr = propertyInfo.GetCustomAttributes(typeof(MergePropertyAttribute), false).FirstOrDefault() as MergePropertyAttribute;
			return attr != null && attr.Ignore;
		}

		/// <summary>
		/// An include with no directory is given the project's directory, and that value is written
		/// back into the include. Includes are loaded and merged one at a time in order, so each
		/// merges into the result of the earlier ones.
		/// </summary>
		public static async Task MergeIncludesAsync(this ProjectFile projectFile)
		{
			if (!projectFile.HasIncludes)
			{
				return;
			}

			foreach (Include includeFile in projectFile.Includes)
			{
				if (string.IsNullOrEmpty(includeFile.Directory))
				{
					includeFile.Directory = projectFile.Directory;
				}
				var newProjectFile = await ProjectFileFactory.CreateProjectFileAsync(Path.Combine(includeFile.Directory, includeFile.Name + includeFile.Extension));
				projectFile.Merge(newProjectFile, includeFile.MergeStrategy);
			}
		}

		/// <summary>
		/// Runs the same sequence as MergeIncludesAsync but loads each include synchronously.
		/// </summary>
		public static void MergeIncludes(this ProjectFile projectFile)
		{
			if (!projectFile.HasIncludes)
			{
				return;
			}

			foreach (Include includeFile in projectFile.Includes)
			{
				if (string.IsNullOrEmpty(includeFile.Directory))
				{
					includeFile.Directory = projectFile.Directory;
				}
				var newProjectFile = ProjectFileFactory.CreateProjectFile(Path.Combine(includeFile.Directory, includeFile.Name + includeFile.Extension));
				projectFile.Merge(newProjectFile, includeFile.MergeStrategy);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class MergePropertyAttribute : Attribute
	{
		public bool Ignore { get; set; }
	}
}
