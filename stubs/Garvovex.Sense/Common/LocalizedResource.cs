// Stand-in for the maker's Garvovex.Sense.Common.LocalizedResource: a text named by an expression such as
// () => QRS.some_key (read in the wanted culture through the resource class's ResourceManager) or given as a
// plain string, with format arguments.
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;

namespace Garvovex.Sense.Common
{
    [Serializable]
    public class LocalizedResource
    {
        [NonSerialized]
        private readonly Expression<Func<string>> _expression;
        private readonly string _text;

        public LocalizedResource(Expression<Func<string>> localizedText, params object[] args)
        {
            _expression = localizedText;
            Args = args ?? new object[0];
        }

        public LocalizedResource(string localizedText, params object[] args)
        {
            _text = localizedText;
            Args = args ?? new object[0];
        }

        /// <summary>The program's texts (set at start), read where the text's own class holds none.</summary>
        public static ResourceManager ResourceManager { get; set; }

        public object[] Args { get; }

        /// <summary>True when the text comes from a resource class and so follows the culture.</summary>
        public bool IsLocalizable => GetResourceManager(_expression?.Body as MemberExpression) != null;

        public string GetText(CultureInfo cultureInfo)
        {
            var culture = cultureInfo ?? CultureInfo.CurrentUICulture;
            string text = _text;
            if (_expression != null)
            {
                var member = _expression.Body as MemberExpression;
                var resourceManager = GetResourceManager(member);
                text = resourceManager != null ? resourceManager.GetString(member.Member.Name, culture) : null;
                if (text == null)
                {
                    text = _expression.Compile()();
                }
            }
            return Args.Length == 0 || text == null ? text : string.Format(culture, text, Args);
        }

        public static string GetText(CultureInfo cultureInfo, Expression<Func<string>> localizedText, params object[] args)
        {
            return new LocalizedResource(localizedText, args).GetText(cultureInfo);
        }

        public override string ToString()
        {
            return GetText(CultureInfo.CurrentUICulture);
        }

        private static ResourceManager GetResourceManager(MemberExpression member)
        {
            if (member == null || member.Expression != null || member.Member.DeclaringType == null) return null;
            var property = member.Member.DeclaringType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property?.GetValue(null) as ResourceManager ?? ResourceManager;
        }
    }
}
