/*
 * Named parameter list that can be attached to any hierarchical item; it can absorb another set of
 * parameters and be sorted.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using System.Collections.Generic;
	using Internals;

	public class ParameterCollection : HierarchicalCollection<IHierarchicalItem, ParameterBase>
	{
		public ParameterCollection( IHierarchicalItem parent )
			: base( parent, "AttachedParameters" )
		{
		}

		internal void Merge( IEnumerable<ParameterBase> textParameters )
		{
			foreach ( var textParameter in textParameters )
			{
				// When the name already exists, the incoming parameter is merged into the existing
				// one with LeaveLeft; a new name adds the incoming instance itself.
				if ( this.Contains( textParameter.GetName() ) )
				{
					this[ textParameter.GetName() ].Merge( textParameter, MergeStrategy.LeaveLeft );
				}
				else
				{
					this.Add( textParameter );
				}
			}
		}

		public void OrderByName()
		{
			this.ValueList.Sort( Comparer<ParameterBase>.Create(
				( p1, p2 ) =>
				{
					// Index decides the order only when both parameters have one. Otherwise
					// numeric names come before other names, so the names 10, 2 and x sort as 2,
					// 10, x.
					if ( p1.Index.HasValue && p2.Index != null )
					{
						int value = p1.Index.Value;
						return value.CompareTo( p2.Index.Value );
					}
					int result;
					if ( int.TryParse( p1.Name, out result ) )
					{
						int result2;
						return int.TryParse( p2.Name, out result2 ) ? result.CompareTo( result2 ) : -1;
					}
					return int.TryParse( p2.Name, out result ) ? 1 : 0;
				}
			 ) );
		}
	}
}
