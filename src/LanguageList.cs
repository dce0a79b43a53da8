/*
 * Maps the supported UI languages between Windows locale IDs and display names, using one fixed
 * list.
 */
using System.Collections.Generic;
using System.Linq;

namespace DCv2
{
    /// <summary>
    /// List UI language
    /// </summary>
    public static class LanguageList
    {
        private static readonly List<LanguageItem> _languageList = new List<LanguageItem>
        {
            new LanguageItem("Traditional Chinese", 1028),
            new LanguageItem("German", 1031),
            new LanguageItem("English (U.S.)", 1033),
            new LanguageItem("French", 1036),
            new LanguageItem("Italian", 1040),
            new LanguageItem("Japanese", 1041),
            new LanguageItem("Korean", 1042),
            new LanguageItem("Polish", 1045),
            new LanguageItem("Russian", 1049),
            new LanguageItem("Turkish", 1055),
            new LanguageItem("Simple Chinese", 2052),
            new LanguageItem("Portuguese", 2070),
            new LanguageItem("Spanish", 3082), //(Castilian)
            
        };

        /// <summary>
        /// Returns the list itself, in the order above.
        /// </summary>
        public static IEnumerable<LanguageItem> GetLanguages()
        {
            return _languageList;
        }

        /// <summary>
        /// The int is compared with the uint Id after both widen to long, so a negative ID such as
        /// -1 matches nothing and gives null. SingleOrDefault gives null when nothing matches and
        /// throws if two items share an ID.
        /// </summary>
        public static LanguageItem GetLanguageItem_ID(int languageId)
        {
            return _languageList.SingleOrDefault(li => li.Id == languageId);
        }

        public static LanguageItem GetLanguageItem_Name(string language)
        {
            // Equals is case-sensitive and ordinal, so "english (u.s.)" gives null.
            return _languageList.SingleOrDefault(li => li.Name.Equals(language));
        }
    }

    /// <summary>
    /// Structure for class Language List 
    /// </summary>
    public class LanguageItem
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        
        public LanguageItem(string name, uint id)
        {
            Id = id;
            Name = name;
        }
    }
}
