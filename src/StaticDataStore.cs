/*
 * Supplies fixed word lists from which case data is drawn: dispute outcomes, account types, names,
 * street suffixes, cities and states.
 */
namespace RpaRobotSimulator
{
    public static class StaticDataStore
    {
        // Data added to the cases
        public static string[] DisputeResultList = { "Approved", "Rejected" };
        /// <summary>
        /// These are public static arrays that are not readonly, so any code can change an element
        /// or replace a whole array, and every reader sees the change.
        /// </summary>
        public static string[] AccountTypeList = { "Checking", "Saving", "Credit", "Investment" };
        public static string[] NameList = { "Mollie", "Haven", "Violette", "Danko", "Arturo", "Luque",
                                        "Loyce", "Tobar", "Chun", "Blum", "Lai", "Selleck", "Anne",
                                        "Shack", "Shanice", "Caine", "Allena", "Voris", "Vina",
                                        "Dellinger", "Bertram", "Lynd", "Clay", "Birkholz", "Gia",
                                        "Rempe", "Burl", "Hancock", "Donna", "Dillahunt", "Byron", "Mcquire",
                                        "Kaitlyn", "Rosenfeld", "Leonida", "Filler", "Lawerence", "Ryans"
                                      };
        public static string[] StreetPostfix = { "Rd", "Blvd", "St", "Pkwy", "Hwy" };
        public static string[] CityList = { "Springfield ", "Clinton", "Madison", "Franklin", "Washington",
                                     "Chester", "Marion", "Greenville", "Georgetown"
                                  };
        /// <summary>
        /// Cities and states sit in separate arrays of different lengths, so pairing a city with a
        /// state is left to the caller.
        /// </summary>
        public static string[] StateList = { "Iowa", "Georgia", "New York", "Missouri", "Ohio", "Illinois",
                                      "Arkansas", "Texas", "Virginia"
                                   };
    }
}
