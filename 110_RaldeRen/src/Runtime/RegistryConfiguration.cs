/*
 * Serves as a base for classes whose properties live as values under a common system registry key.
 * A subclass names a property with a lambda such as () => Name. The member name is used as the
 * registry value name unless AddProperty mapped it to another one. Each get or set builds a fresh
 * key manager for version "7.3", opens the key, touches one value and disposes the key again.
 * Nothing is cached, so every access goes to the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Win32;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    public class RegistryConfiguration : DisposableBase
    {
        private readonly Dictionary<string, string> propertyToRegKey = new Dictionary<string, string>();

        public RegistryConfiguration()
        {
        }

        /// <summary>
        /// Registers a different registry value name for a property; for example, GlobalProjectInfo
        /// maps Name to "Actual Project". A lambda that is not a member access is ignored, and
        /// registering the same member twice throws from Dictionary.Add.
        /// </summary>
        protected void AddProperty<T>(Expression<Func<T>> propertyExpression, string registryValueName)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression == null)
            {
                return;
            }

            propertyToRegKey.Add(memberExpression.Member.Name, registryValueName);
        }

        /// <summary>
        /// A missing value gives default(T); a present one goes through Convert.ChangeType, so a
        /// stored DWORD 1 read as bool gives true.
        /// </summary>
        protected T GetProperty<T>(Expression<Func<T>> propertyExpression) where T : IConvertible
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression == null)
            {
                return default(T);
            }

            var registryKeyManager = new TorrerelRegistryKeys("7.3");

            var propertyName = propertyToRegKey.ContainsKey(memberExpression.Member.Name) ?
                propertyToRegKey[memberExpression.Member.Name] :
                memberExpression.Member.Name;

            using (var systemkey = registryKeyManager.GetRaldeRenCommonSystemKey())
            {
                var value = systemkey.GetValue(propertyName);

                if (value != null)
                {
                    return (T)Convert.ChangeType(value, typeof(T));
                }
            }

            return default(T);
        }

        /// <summary>
        /// Builds the key manager with true as the second argument, unlike the getters, and writes
        /// the struct value as it is; GlobalProjectInfo stores its bool flag as 1 or 0 this way.
        /// </summary>
        protected void SetProperty<T, TMem>(Expression<Func<T>> propertyExpression, TMem value)
                where T : IConvertible
                where TMem : struct
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression == null)
            {
                return;
            }

            var registryKeyManager = new TorrerelRegistryKeys("7.3", true);

            var propertyName = propertyToRegKey.ContainsKey(memberExpression.Member.Name) ?
                propertyToRegKey[memberExpression.Member.Name] :
                memberExpression.Member.Name;

            using (var systemkey = registryKeyManager.GetRaldeRenCommonSystemKey())
            {
                systemkey.SetValue(propertyName, value);
            }
        }

        /// <summary>
        /// A missing value or a non-member lambda gives string.Empty; a value of another registry
        /// type is returned through ToString.
        /// </summary>
        protected string GetStringProperty(Expression<Func<string>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression == null)
            {
                return string.Empty;
            }

            var registryKeyManager = new TorrerelRegistryKeys("7.3");

            var propertyName = propertyToRegKey.ContainsKey(memberExpression.Member.Name) ?
                propertyToRegKey[memberExpression.Member.Name] :
                memberExpression.Member.Name;

            using (var systemkey = registryKeyManager.GetRaldeRenCommonSystemKey())
            {
                var value = systemkey.GetValue(propertyName);

                if (value != null)
                {
                    return value.ToString();
                }
            }

            return string.Empty;
        }

        protected void SetStringProperty(Expression<Func<string>> propertyExpression, string value)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression == null)
            {
                return;
            }

            var registryKeyManager = new TorrerelRegistryKeys("7.3", true);

            var propertyName = propertyToRegKey.ContainsKey(memberExpression.Member.Name) ?
                propertyToRegKey[memberExpression.Member.Name] :
                memberExpression.Member.Name;

            using (var systemkey = registryKeyManager.GetRaldeRenCommonSystemKey())
            {
                systemkey.SetValue(propertyName, value);
            }
        }
    }
}
