/*
 * Maps a profile string naming a terminal pair, in either order, to a one-letter phase code. It
 * looks the string up in a fixed table that the static constructor builds once, before first use.
 */
namespace Peldetix.Firmware.WR50.Controls
{
    class WRMuxCmdStrings
    {
        private class ConvertStrings
        {
            public char Phase;
            public string PS1;
            public string PS2;
            public ConvertStrings(char Phase, string PS1, string PS2)
            {
                this.Phase = Phase;
                this.PS1 = PS1;
                this.PS2 = PS2;
            }
        }

        static ConvertStrings[] PfStrings;

        static WRMuxCmdStrings() 
        {
            // Each entry accepts both directions, so "3-1" and "1-3" both give 'c'. Pairs with
            // terminal 0 map to 'd' through 'f'.
            PfStrings = new ConvertStrings[] { new ConvertStrings('a', "1-2", "2-1"), 
                                       new ConvertStrings('b', "2-3", "3-2"), 
                                       new ConvertStrings('c', "3-1", "1-3"), 
                                       new ConvertStrings('d', "1-0", "0-1"), 
                                       new ConvertStrings('e', "2-0", "0-2"), 
                                       new ConvertStrings('f', "3-0", "0-3") };
       
        }
  
        public static char ConvertProfilString2Phase(string Profilstring)
        {
            foreach (ConvertStrings item in PfStrings)
                if (item.PS1 == Profilstring || item.PS2 == Profilstring) return item.Phase;
            // 'u' comes back when no entry matches, including for null or empty input.
            return 'u';
        }
    }
}
