namespace DORLERO {
	using System;
	using System.ComponentModel;

    /// <summary>
    /// Groups the application's enums together with a helper that turns any enum value into its
    /// display text.
    /// </summary>
    public class Enums {
        /// <summary>
        /// No explicit values are given, so the members take 0 to 3 in declaration order;
        /// reordering them changes any stored numbers.
        /// </summary>
        public enum BIN_TYPE {
            [Description("Logger")]
            Logger,
            [Description("Remote")]
            Remote,
            [Description("Archive Logger")]
            Archive_Logger,
            [Description("Archive Remote")]
            Archive_Remote
        };
        
        /// <summary>
        /// ALL (0) and All (10) are separate members that differ only by letter case, so compare by
        /// value or exact name, not case-insensitively.
        /// </summary>
        public enum SEARCH_TYPE {
            [Description("All")]
            ALL = 0,
            [Description("Songs Only")]
            SONGS = 1,
            [Description("Spots Only")]
            SPOTS = 2,
            [Description("Songs And Spots")]
            SONGS_SPOTS = 3,
            [Description("External Events")]
            EXTERNAL_EVENTS = 4,
            [Description("Title")]
            TITLE = 5,
            [Description("Title Like")]
            TITLE_LIKE = 6,
            [Description("Title And Artist")]
            TITLE_ARTIST = 7,
            [Description("Title And Artist Like")]
            TITLE_ARTIST_LIKE = 8,
            [Description("Cart")]
            CART = 9,
            [Description("All Log Items")]
            All = 10,
            [Description("Events")]
            Event = 11,
            [Description("Music")]
            Music = 12,
            [Description("Promos")]
            Promo = 13,
            [Description("Spots")]
            Spot = 14
        };
        
        /// <summary>
        /// The Description strings double as the status messages, so editing them changes the text
        /// GetEnumDescription returns.
        /// </summary>
        public enum SERVER_STATE {
            [Description("EchoWave Latitude Server found and validated.")]
            Valid = 0,
            [Description("EchoWave Server found and validated.")]
            Valid_Legacy = 1,
            [Description("EchoWave Latitude Server found, not validated!")]
            Not_Valid = 2,
            [Description("EchoWave Server found, not validated!")]
            Not_Valid_Legacy = 3,
            [Description("EchoWave Latitude Server found, not running!")]
            Not_Running = 4,
            [Description("EchoWave Server found, not running!")]
            Not_Running_Legacy = 5,
            [Description("EchoWave Server not found!")]
            Not_Found = 6,
            [Description("EchoWave Latitude Server found, permission denied!")]
            Permission_Denied = 7
        };

        /// <summary>
        /// Returns the value's Description attribute text, or its plain name when there is none,
        /// e.g. SEARCH_TYPE.SONGS gives "Songs Only".
        /// </summary>
        public static string GetEnumDescription(Enum value)  
        {  
            // Looks up the field by the value's name; an undefined value such as (SEARCH_TYPE)99
            // yields "99", finds no field and falls back to that string.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());  
            if (fi == null)
                return value.ToString();
      
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute),false);  
      
            // Only the first attribute is used; a member without one returns its identifier, such
            // as "Archive_Logger".
            if (attributes != null && attributes.Length > 0)  
                return attributes[0].Description;  
            else  
                return value.ToString();  
        }          
    };
};
