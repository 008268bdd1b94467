/*
 * Resolves XAML type metadata from a CLR type or a type name, and member metadata from a long
 * member name, and caches each result. A type lookup first checks its cache and then an indexed
 * lookup. It falls back to a second lookup when nothing was found, or when the found type reports
 * nullable and not abstract. Found types are stored under both their full name and their
 * underlying CLR type, so a later call by either key is a cache hit.
 */
namespace XamlBindings
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal partial class BindingAccessors
    {
        private string[] typeNames;
        private global::System.Type[] typeReferences;
        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> metadataProviders;
        private global::System.Collections.Generic.Dictionary<string,global::Microsoft.UI.Xaml.Markup.IXamlType> typesByName;
		/// <summary>
		/// Keyed by underlying CLR type. This dictionary is also the lock object for both type
		/// lookups, so the two type caches change together.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<global::System.Type,global::Microsoft.UI.Xaml.Markup.IXamlType> typesByClrType;
		/// <summary>
		/// Keyed by the exact long name that was requested, and filled only with non-null results.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string,global::Microsoft.UI.Xaml.Markup.IXamlMember> membersByName;
        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(global::System.Type ea)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType eb;
            lock (typesByClrType)
            {
                if (typesByClrType.TryGetValue(ea, out eb))
                {
                    return eb;
                }
                // A result of -1 means the index has no entry, so eb stays null.
                int ee = this.IndexOfType(ea);
                if (ee != -1)
                {
                    eb = this.GetXamlType(ee);
                }
                global::Evtavo.Converters.Extra.IXamlTypeInfo ef = eb as global::Evtavo.Converters.Extra.IXamlTypeInfo;
                // The fallback runs in two cases: no indexed result, or an indexed result that
                // implements IXamlTypeInfo and is nullable but not abstract.
                if (eb == null || ef != null && ef.IsNullable() && !ef.IsAbstract())
                {
                    global::Microsoft.UI.Xaml.Markup.IXamlType eh = this.GetXamlTypeByType(ea);
                    if (eh != null)
                    {
                        // The fallback replaces an existing result only if it is constructible. A
                        // non-constructible fallback is used only when nothing else was found.
                        if(eh.IsConstructible || eb == null)
                        {
                            eb = eh;
                        }
                    }
                }

                if(eb != null)
                {
                    // The cache keys come from the resolved type's FullName and UnderlyingType,
                    // not from the argument.
                    typesByName.Add(eb.FullName, eb);
                    typesByClrType.Add(eb.UnderlyingType, eb);
                }
            }
            return eb;
        }
        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByName2(string ea)
        {           
            // A null or empty name returns null without taking the lock.
            if(string.IsNullOrEmpty(ea))
            {
                return null;
            }
            global::Microsoft.UI.Xaml.Markup.IXamlType eb;
            // This takes the same lock as GetXamlType, because both methods write to the two type
            // caches.
            lock (typesByClrType)
            {
                if (typesByName.TryGetValue(ea, out eb))
                {
                    return eb;
                }
                int ee = this.IndexOfName(ea);
                if (ee != -1)
                {
                    eb = this.GetXamlType(ee);
                }
                global::Evtavo.Converters.Extra.IXamlTypeInfo ef = eb as global::Evtavo.Converters.Extra.IXamlTypeInfo;
                if (eb == null || ef != null && ef.IsNullable() && !ef.IsAbstract())
                {
                    global::Microsoft.UI.Xaml.Markup.IXamlType eh = this.GetXamlTypeByName(ea);
                    if (eh != null)
                    {
                        if (eh.IsConstructible || eb == null)
                        {
                            eb = eh;
                        }
                    }
                }

                if (eb != null)
                {
                    typesByName.Add(eb.FullName, eb);
                    typesByClrType.Add(eb.UnderlyingType, eb);
                }
            }
            return eb;
        }
        /// <summary>
        /// GetMemberByLongName(string longMemberName)
        /// </summary>
        public global::Microsoft.UI.Xaml.Markup.IXamlMember GetXamlMember(string ea)
        {           
            if(string.IsNullOrEmpty(ea))
            {
                return null;
            }
            global::Microsoft.UI.Xaml.Markup.IXamlMember eb;
            lock (membersByName)
            {
                if (membersByName.TryGetValue(ea, out eb))
                {
                    return eb;
                }

                eb = this.ResolveMember(ea);

                // A null result is not cached, so the same name is resolved again on the next
                // call.
                if(eb != null)
                {
                    membersByName.Add(ea, eb);
                }
            }
            return eb;
        }
    }
}
