namespace zwcsK84BllV4b0qaQW
{
    using ByU4gPI9Pm9XNKubhI;
    using NQ3pbBgSx7BaQ4pd5L;
    using System;
    using System.Text;

    internal class M6WerkoLibuSIZMZYF
    {
        public static string BuildCode(object e)
        {
            // The cast throws if e is not a string; text that is not an integer or exceeds the
            // long range throws from Convert.ToInt64.
            long number = Convert.ToInt64((string) e);
            // Arithmetic shift: a negative number gives a nonzero high half, so it takes the else
            // branch.
            long o = number >> 32;
            // Low 32 bits, always 0 to 4294967295, so every scaled byte below stays non-negative.
            long ag = number & 0xffffffffL;
            StringBuilder af = new StringBuilder();

            af.AppendFormat(GetText(11414), ag * -1L);
            if (af.Length > 8)
            {
                af.Remove(0, af.Length - 8);
            }

            af.AppendFormat(GetText(11430), (ag & 0xffL) * 19L);
            if (af.Length > 13)
            {
                // Keeps the first 9 and last 4 characters; for example, a length of 15 removes 2
                // characters at index 9.
                af.Remove(9, af.Length - 13);
            }

            af.AppendFormat(GetText(11430), (ag & 0xff00L) / 0x100L * 97L);
            if (af.Length > 18)
            {
                af.Remove(14, af.Length - 14);
            }

            af.AppendFormat(GetText(11430), (ag & 0xff0000L) / 0x10000L * 113L);
            if (af.Length > 23)
            {
                af.Remove(18, af.Length - 23);
            }

            if (o == 0L)
            {
                af.Append(GetText(11448));
            }
            else
            {
                af.AppendFormat(GetText(11430), (o & 0xffL) * 13L);
                if (af.Length > 28)
                {
                    af.Remove(13, af.Length - 28);
                }
            }

            // The top byte is at most 255, so the product stays below 1.9 billion.
            af.AppendFormat(GetText(11414), (ag & 0xff000000L) / 0x1000000L * 7393913L);
            if (af.Length > 36)
            {
                af.Remove(28, af.Length - 36);
            }

            return af.ToString();
        }

        public M6WerkoLibuSIZMZYF()
        {
            vnVCaZQM9lPwRl20fM.b0X0aVPH8Y();
            VCI6eprBXtwIrV0tXq.l83NVv0z8TkCP();
        }

        private static string GetText(int id)
        {
            return (string) vnVCaZQM9lPwRl20fM.kbv0HsOwbY(id);
        }
    }
}
