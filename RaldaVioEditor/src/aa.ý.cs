// Stand-in for the code's hidden string table: every member returns the same placeholder, none is decoded.
namespace PemibjgzHEPKQPsVVM
{
    /// <summary>
    /// Contains only the nested class ý, whose members take no parameters.
    /// </summary>
    public static class aa
    {
        public static class ý
        {
            /// <summary>
            /// Every method of ý returns this constant, so the results of any two calls are equal
            /// and a caller can't tell members apart by their result.
            /// </summary>
            public const string Placeholder = "[hidden]";

            /// <summary>
            /// Q and d, like each method below, are expression-bodied and return Placeholder
            /// without reading any state.
            /// </summary>
            public static string Q() => Placeholder;
            public static string d() => Placeholder;
            public static string É() => Placeholder;
            public static string Ö() => Placeholder;
            public static string ë() => Placeholder;
            public static string í() => Placeholder;
            public static string ö() => Placeholder;
            public static string Ε() => Placeholder;
            public static string Ν() => Placeholder;
            public static string Τ() => Placeholder;
            public static string η() => Placeholder;
            public static string θ() => Placeholder;
            public static string ο() => Placeholder;
            public static string ρ() => Placeholder;
            /// <summary>
            /// The names from І onward use other scripts, but only the name changes and the body
            /// stays the same.
            /// </summary>
            public static string І() => Placeholder;
            public static string В() => Placeholder;
            public static string И() => Placeholder;
            public static string Ш() => Placeholder;
            public static string т() => Placeholder;
            public static string ч() => Placeholder;
            public static string ち() => Placeholder;
            public static string つ() => Placeholder;
            public static string ア() => Placeholder;
            public static string キ() => Placeholder;
            public static string コ() => Placeholder;
            public static string ニ() => Placeholder;
            /// <summary>
            /// 中 through 那 follow the same pattern, each a one-line method returning Placeholder.
            /// </summary>
            public static string 中() => Placeholder;
            public static string 义() => Placeholder;
            public static string 分() => Placeholder;
            public static string 同() => Placeholder;
            public static string 外() => Placeholder;
            public static string 大() => Placeholder;
            public static string 子() => Placeholder;
            public static string 工() => Placeholder;
            public static string 方() => Placeholder;
            public static string 样() => Placeholder;
            public static string 现() => Placeholder;
            public static string 那() => Placeholder;
            /// <summary>
            /// 하 returns Placeholder like the rest, so changing the constant's value changes the
            /// result of all 39 methods at once.
            /// </summary>
            public static string 하() => Placeholder;
        }
    }
}
