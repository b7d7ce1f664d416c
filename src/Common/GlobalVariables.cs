namespace MainModule.Common
{
    public static class GlobalVariables
    {
        /// <summary>
        /// What a charge-account statement run does: show it, print and save it, or only save it.
        /// </summary>
        public enum statementKinds
        {
            view = 1,
            printSave = 2,
            save = 3
        }
    }
}
