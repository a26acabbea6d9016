using System;
using System.Linq.Expressions;
using Pos.Common.Mvvm.Base;

namespace TerminalConfig
{
	/// <summary>
	/// Base of the tool's view models: raises PropertyChanged for the property an expression names.
	/// </summary>
	abstract class ViewModelBase : BindableBase
	{
		protected void NotifyOfPropertyChange<T>(Expression<Func<T>> property)
		{
			OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
		}
	}
}
