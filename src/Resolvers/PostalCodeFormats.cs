/*
 * Maps a country code to a postal-code pattern by scanning a fixed table of hash, key-index and
 * value-index triples. GetPattern hashes the input once with ComputeHash and walks Entries in
 * order. For each entry whose hash matches, it fetches the key text through GetString and confirms
 * it with AreEqual before fetching and returning the pattern text. The hash only filters and the
 * string compare decides, so two codes with the same hash still resolve correctly. A separate
 * static CachedInstance slot, read through IsCacheEmpty and GetCachedInstance, is never touched by
 * the lookup.
 */
namespace Resolvers
{
    /// <summary>
    /// Every member shown is static, so the lookup is used through the type itself and no instance
    /// is needed to call GetPattern.
    /// </summary>
    internal abstract class PostalCodeFormats
    {
        /// <summary>
        /// Shared by all callers and null until assigned, which IsCacheEmpty reports as empty. It
        /// is internal and writable, so other code in the assembly may set it, and
        /// GetCachedInstance's cast then requires a PostalCodeFormats or null.
        /// </summary>
        internal static object CachedInstance;

        /// <summary>
        /// Its fields are readonly and set only by the constructor, so table rows cannot change
        /// after the static initializer builds Entries. Because it is a struct, the foreach in
        /// GetPattern copies each row rather than referring to it.
        /// </summary>
        private struct Entry
        {
            /// <summary>
            /// Key and Value are not text but indexes handed to GetString. Hash is compared first,
            /// so GetString runs only for rows whose hash matches.
            /// </summary>
            public readonly uint Hash;
            public readonly int Key;
            public readonly int Value;

            public Entry(uint hash, int key, int value)
            {
                Hash = hash;
                Key = key;
                Value = value;
            }
        }

        /// <summary>
        /// Each entry pairs the hash of a country code's text with the table indexes of that code
        /// and its pattern. The hash must come from HashHelper.ComputeStringHash on the same text as
        /// the Key string, or GetPattern never matches the entry. Many entries share a Value, so
        /// several codes can have the same pattern.
        /// </summary>
        private static readonly Entry[] Entries =
        {
            new Entry(853522520u, 23208, 26196),
            new Entry(1627558660u, 22320, 24662),
            new Entry(1808861065u, 23192, 26098),
            new Entry(2111446587u, 22632, 24734),
            new Entry(2161779444u, 22760, 24940),
            new Entry(1540419161u, 22520, 24734),
            new Entry(650911164u, 22640, 24734),
            new Entry(1827904350u, 22832, 24940),
            new Entry(368398592u, 23296, 26530),
            new Entry(973084424u, 23264, 26430),
            new Entry(936719067u, 22432, 24734),
            new Entry(2178115778u, 22960, 25404),
            new Entry(651499544u, 22872, 24984),
            new Entry(1543126112u, 23232, 26290),
            new Entry(2181367182u, 22800, 24940),
            new Entry(1490086304u, 23168, 26020),
            new Entry(2195334682u, 22936, 25270),
            new Entry(1977225635u, 23120, 25896),
            new Entry(603285258u, 22824, 24940),
            new Entry(2061658183u, 22544, 24734),
            new Entry(365691641u, 22952, 25326),
            new Entry(753842544u, 22792, 24940),
            new Entry(1945347683u, 22352, 24662),
            new Entry(719301568u, 22280, 24662),
            new Entry(1657862494u, 23008, 25418),
            new Entry(2212803849u, 23080, 25746),
            new Entry(888063496u, 22752, 24908),
            new Entry(1994547707u, 22664, 24734),
            new Entry(655442496u, 23312, 26570),
            new Entry(971951591u, 22240, 24662),
            new Entry(1036943496u, 22464, 24734),
            new Entry(1775305827u, 22648, 24734),
            new Entry(1712579588u, 22408, 24662),
            new Entry(1138742043u, 22288, 24662),
            new Entry(1104053972u, 22176, 24662),
            new Entry(919941448u, 22448, 24734),
            new Entry(1759116588u, 22504, 24734),
            new Entry(1557196780u, 22064, 23394),
            new Entry(1993561969u, 22424, 24702),
            new Entry(1608662470u, 23032, 25504),
            new Entry(988184757u, 23152, 25956),
            new Entry(1810435183u, 22392, 24662),
            new Entry(1828890088u, 23288, 26504),
            new Entry(433934950u, 22496, 24734),
            new Entry(786264949u, 22728, 24818),
            new Entry(721420139u, 23240, 26364),
            new Entry(1745149088u, 22808, 24940),
            new Entry(954188234u, 22272, 24662),
            new Entry(870153044u, 22776, 24940),
            new Entry(618488759u, 22896, 25090),
            new Entry(1458105184u, 22208, 24662),
            new Entry(703509687u, 22848, 24940),
            new Entry(987743472u, 23200, 26148),
            new Entry(1003388258u, 22112, 24662),
            new Entry(1842416303u, 23184, 26078),
            new Entry(1105628090u, 22472, 24734),
            new Entry(534600664u, 22912, 25162),
            new Entry(587199187u, 23256, 26410),
            new Entry(2077450064u, 22136, 24662),
            new Entry(1859782302u, 23136, 25924),
            new Entry(519397163u, 22816, 24940),
            new Entry(1677347064u, 23104, 25868),
            new Entry(1474882803u, 22056, 23320),
            new Entry(1575107232u, 22328, 24662),
            new Entry(586507639u, 22616, 24734),
            new Entry(2128224206u, 22440, 24734),
            new Entry(1056972519u, 23088, 25798),
            new Entry(653618115u, 22344, 24662),
            new Entry(1827359897u, 22528, 24734),
            new Entry(1710461017u, 22096, 24486),
            new Entry(637532044u, 22304, 24662),
            new Entry(1239407757u, 22992, 25404),
            new Entry(1744457540u, 22624, 24734),
            new Entry(1825638684u, 22712, 24786),
            new Entry(1677891517u, 23096, 25852),
            new Entry(739771876u, 22608, 24734),
            new Entry(937410615u, 23048, 25592),
            new Entry(1876559921u, 22512, 24734),
            new Entry(1543670565u, 22696, 24786),
            new Entry(1506863923u, 22080, 24334),
            new Entry(1742883422u, 22248, 24662),
            new Entry(1845814802u, 22840, 24940),
            new Entry(1826227064u, 22704, 24786),
            new Entry(1843990421u, 22968, 25404),
            new Entry(920632996u, 23040, 25550),
            new Entry(1977770088u, 22984, 25404),
            new Entry(518955878u, 22160, 24662),
            new Entry(1088850471u, 22688, 24748),
            new Entry(1189074900u, 22568, 24734),
            new Entry(2144560540u, 23160, 25968),
            new Entry(1726105803u, 23024, 25460),
            new Entry(1811126731u, 22360, 24662),
            new Entry(399246879u, 22192, 24662),
            new Entry(1592326136u, 22216, 24662),
            new Entry(417157331u, 22488, 24734),
            new Entry(1088409186u, 22856, 24940),
            new Entry(584933521u, 22928, 25232),
            new Entry(852830972u, 22744, 24890),
            new Entry(1037384781u, 23112, 25882),
            new Entry(467490188u, 22152, 24662),
            new Entry(687864901u, 22592, 24734),
            new Entry(1510115327u, 22768, 24940),
            new Entry(1860915135u, 22168, 24662),
            new Entry(704642520u, 23000, 25404),
            new Entry(1004962376u, 23064, 25658),
            new Entry(703950972u, 22864, 24954),
            new Entry(1020607162u, 22880, 25002),
            new Entry(737064925u, 22232, 24662),
            new Entry(1609103755u, 22088, 24410),
            new Entry(1859193922u, 23176, 26046),
            new Entry(2213245134u, 22656, 24734),
            new Entry(1577225803u, 22720, 24786),
            new Entry(736079187u, 22264, 24662),
            new Entry(2010780873u, 22104, 24526),
            new Entry(432802117u, 22184, 24662),
            new Entry(1726547088u, 22120, 24662),
            new Entry(1644336279u, 22400, 24662),
            new Entry(1692006112u, 22944, 25284),
            new Entry(1023417281u, 22736, 24852),
            new Entry(1642658993u, 22920, 25212),
            new Entry(785279211u, 22144, 24662),
            new Entry(1106319638u, 22224, 24662),
            new Entry(937851900u, 22672, 24734),
            new Entry(1560448184u, 22680, 24734),
            new Entry(1172297281u, 23056, 25638),
            new Entry(517823045u, 22904, 25138),
            new Entry(400379712u, 22456, 24734),
            new Entry(534056211u, 22888, 25066),
            new Entry(1022431543u, 22416, 24676),
            new Entry(1205852519u, 23128, 25908),
            new Entry(634133545u, 22128, 24662),
            new Entry(1624307256u, 22976, 25404),
            new Entry(1708783731u, 22376, 24662),
            new Entry(2111005302u, 23144, 25936),
            new Entry(2013590992u, 23272, 26444),
            new Entry(870300139u, 23216, 26244),
            new Entry(1206985352u, 22072, 24258),
            new Entry(1610781041u, 22600, 24734),
            new Entry(619077139u, 22296, 24662),
            new Entry(1810582278u, 22536, 24734),
            new Entry(2095213421u, 22256, 24662),
            new Entry(1594003422u, 23280, 26470),
            new Entry(672220115u, 22384, 24662),
            new Entry(955762352u, 23304, 26550),
            new Entry(2078435802u, 22552, 24734),
            new Entry(620754425u, 19870, 25772),
            new Entry(939529186u, 22584, 24734),
            new Entry(1625881374u, 22784, 24940),
            new Entry(552952401u, 22336, 24662),
            new Entry(538440448u, 22368, 24662),
            new Entry(886386210u, 22480, 24734),
            new Entry(971407138u, 23072, 25726),
            new Entry(786853329u, 22576, 24734),
            new Entry(1792083446u, 22200, 24662),
            new Entry(603976806u, 23248, 26384),
            new Entry(904296662u, 23224, 26270),
            new Entry(1038076329u, 22560, 24734),
        };

        /// <summary>
        /// The postal-code pattern of a country code; null gives no match.
        /// </summary>
        public static string GetPattern(string countryCode)
        {
            // Hashed once before the loop, so each row costs only an integer compare until a hash
            // matches.
            uint hash = ComputeHash(countryCode);
            // A linear scan in array order, where the first row whose hash and key both match
            // wins. If two rows ever held the same key text, the later one would never be
            // returned.
            foreach (Entry entry in Entries)
            {
                // The && short-circuits, so GetString and the string compare run only on a hash
                // hit. A hash hit with different text falls through and the scan goes on. For
                // example, an input hashing to 853522520 is compared with the text at index 23208,
                // and on equality the text at index 26196 is returned.
                if (entry.Hash == hash && AreEqual(countryCode, GetString(entry.Key)))
                    return (string)GetString(entry.Value);
            }

            // Reached when no row matches. Callers get an empty string rather than null, so a null
            // check alone won't detect an unknown code.
            return "";
        }

        /// <summary>
        /// Any other hash function here would leave every row's Hash unmatched, and GetPattern
        /// would then return an empty string for all input.
        /// </summary>
        internal static uint ComputeHash(string countryCode)
        {
            return HashHelper.ComputeStringHash(countryCode);
        }

        /// <summary>
        /// This returns the text stored at the given index in the string table. GetPattern casts
        /// the result to string, so a pattern index must point at text.
        /// </summary>
        internal static object GetString(int e)
        {
            // The index is passed on as is, with no range check at this level.
            return ByU4gPI9Pm9XNKubhI.vnVCaZQM9lPwRl20fM.kbv0HsOwbY(e);
        }

        internal static bool AreEqual(object e, object o)
        {
            // Both arguments are cast to string, so a non-string throws InvalidCastException,
            // while null casts without error. String == is ordinal and case-sensitive, so input in
            // different letter case gives no match, and two nulls compare equal.
            return (string)e == (string)o;
        }

        internal static bool IsCacheEmpty()
        {
            // This is only a null test and does not check the stored object's type. A false result
            // therefore says nothing about whether GetCachedInstance will succeed.
            return CachedInstance == null;
        }

        /// <summary>
        /// This throws InvalidCastException if CachedInstance holds an object that is not a
        /// PostalCodeFormats. It returns null when the cache is empty.
        /// </summary>
        internal static PostalCodeFormats GetCachedInstance()
        {
            // The cast is the only check made, and nothing is created or stored here when the
            // field is null.
            return (PostalCodeFormats)CachedInstance;
        }
    }
}
