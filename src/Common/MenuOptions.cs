namespace MainModule.Common
{
    /// <summary>
    /// The main screen's menu slots (settings 901 to 911: which function each button shows) and
    /// the employee level each slot needs (settings 921 to 931).
    /// </summary>
    public static class MenuOptions
    {
        public static int MenuC1 = 0;
        public static int MenuC2 = 9;
        public static int MenuC3 = 1;
        public static int MenuL1 = 2;
        public static int MenuL2 = 3;
        public static int MenuL3 = 4;
        public static int MenuL4 = 5;
        public static int MenuR1 = -1;
        public static int MenuR2 = -1;
        public static int MenuR3 = -1;
        public static int MenuR4 = 10;

        public static int MenuMC1 = 4;
        public static int MenuMC2 = 4;
        public static int MenuMC3 = 4;
        public static int MenuML1 = 4;
        public static int MenuML2 = 4;
        public static int MenuML3 = 4;
        public static int MenuML4 = 4;
        public static int MenuMR1 = 4;
        public static int MenuMR2 = 4;
        public static int MenuMR3 = 4;
        public static int MenuMR4 = 4;
    }
}
