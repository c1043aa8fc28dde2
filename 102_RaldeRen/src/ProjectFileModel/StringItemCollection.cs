/*
 * List of StringItem wrappers that compare by Value. Its string-based add methods and its indexer
 * setter skip values that are already present. The + operators and the non-forcing merge append
 * only the missing items, and they modify the left collection in place.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using RaldeRen.ProjectFileModel.Internals;
	using RaldeRen.Runtime;

	public class StringItemCollection : List<StringItem>, RaldeRen.ProjectFileModel.Internals.IMergable<StringItemCollection>, RaldeRen.ProjectFileModel.Internals.IMergable
	{
		public StringItemCollection()
		{
		}

		public StringItemCollection( int count )
			: base( count )
		{
		}

		/// <summary>
		/// Duplicates in the input strings are dropped.
		/// </summary>
		public StringItemCollection( IEnumerable<string> strings )
			: base(
				from s in strings.Distinct()
				select new StringItem { Value = s }
			 )
		{
		}

		public bool Contains( string stringToCheck )
		{
			var item = new StringItem { Value = stringToCheck };
			return base.Contains( item );
		}

		public void AddOnce( string newString )
		{
			var item = new StringItem { Value = newString };
			if ( base.Contains( item ) )
			{
				return;
			}
			this.Add( item );
		}

		public void Remove( string newString )
		{
			var item = new StringItem { Value = newString };
			if ( !base.Contains( item ) )
			{
				return;
			}
			base.Remove( item );
		}

		public void AddRange( IEnumerable<string> newStrings )
		{
			foreach ( string stringFrom in newStrings )
			{
				this.AddOnce( stringFrom );
			}
		}

		public void RemoveRange( IEnumerable<string> removeStrings )
		{
			foreach ( var removeString in removeStrings )
			{
				this.Remove( removeString );
			}
		}

		public new string this[ int idx ]
		{
			get
			{
				return
					this.ElementAt( idx ).Value;
			}
			set
			{
				var item = new StringItem { Value = value };

				// An index at or above Count, or a value already in the list, is ignored silently;
				// a negative index still reaches base and throws.
				if ( idx < Count && !Contains( item ) )
				{
					base[ idx ] = item;
				}
			}
		}

		public static StringItemCollection operator +( StringItemCollection collection, StringItemCollection add )
		{
			// The query is lazy, so each item is checked against the list as it grows; a value
			// repeated in add is therefore appended only once.
			var newCollection = from item in add where !collection.Contains( item ) select item;

			foreach ( var newItem in newCollection )
			{
				collection.Add( newItem );
			}

			return collection;
		}

		public static StringItemCollection operator +( StringItemCollection collection, string[] add )
		{
			collection.AddRange( add );

			return collection;
		}

		public static implicit operator StringItemCollection( string[] strings )
		{
			return new StringItemCollection( strings );
		}

		public StringItemCollection Merge( StringItemCollection rhStringItemCollection, MergeStrategy strategy )
		{
			// LeaveLeft, or an empty right side, keeps this list as it is, except that ForceRight
			// with an empty right side clears it.
			if ( rhStringItemCollection.IsNullOrEmpty() || strategy == MergeStrategy.LeaveLeft )
			{
				if ( strategy == MergeStrategy.ForceRight )
				{
					this.Clear();
				}

				return this;
			}

			if ( strategy == MergeStrategy.ForceRight )
			{
				this.Clear();
				this.AddRange( rhStringItemCollection.Select( i => i.Value ) );

				return this;
			}

			// Any other strategy appends the missing items: {a, b} merged with {b, c} gives {a, b,
			// c}.
			var newItems = rhStringItemCollection.Where( item => !this.Contains( item ) );

			foreach ( var item in newItems )
			{
				this.Add( item );
			}

			return this;
		}

		public object Merge( object rhObject, MergeStrategy strategy )
		{
			// An argument that is not a StringItemCollection leaves the list unchanged.
			return rhObject is StringItemCollection collection ? this.Merge( collection, strategy ) : this;
		}
	}

	/// <summary>
	/// String wrapper whose equality and hash come from Value, so Value must be non-null before the
	/// item is hashed or compared.
	/// </summary>
	public class StringItem
	{
		public string Value { get; set; }

		public string Name
		{
			get
			{
				return this.ToString();
			}
		}

		public override string ToString()
		{
			// Name returns this text, for example "StringItem: abc", rather than the bare Value.
			return GetType().Name + ": " + this.Value;
		}

		public override int GetHashCode()
		{
			return this.Value.GetHashCode();
		}

		public override bool Equals( object obj )
		{
			if ( obj is StringItem item )
			{
				return this.Value.Equals( item.Value );
			}

			// An item also equals a plain string with the same Value: Equals("abc") is true when
			// Value is "abc".
			return this.Value.Equals( obj as string );
		}
	}
}
