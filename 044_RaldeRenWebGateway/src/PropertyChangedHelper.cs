/*
 * Raises PropertyChanged with the member name taken from a lambda, so () => Title raises "Title".
 * A null handler does nothing, and a null lambda raises the event with a null name. A lambda whose
 * body is not a member access raises nothing.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;

namespace RaldeRen.WebGateway
{
    public static class PropertyChangedHelper
    {
		public static void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression, object sender, PropertyChangedEventHandler ev)
		{
			if (ev == null)
			{
				return;
			}

			if (propertyExpression == null)
			{
				// By the INotifyPropertyChanged convention, a null property name means that all
				// properties changed.
				RaisePropertyChanged(null, sender, ev);
				return;
			}

			if (propertyExpression.Body.NodeType == ExpressionType.MemberAccess)
			{
				var memberExpression = propertyExpression.Body as MemberExpression;
				if (memberExpression != null)
				{
					RaisePropertyChanged(memberExpression.Member.Name, sender, ev);
				}
			}
		}

		private static void RaisePropertyChanged(string property, object sender, PropertyChangedEventHandler ev)
		{
			ev(sender, new PropertyChangedEventArgs(property));
		}
    }
}
