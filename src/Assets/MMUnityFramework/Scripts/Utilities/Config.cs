namespace ZalviLio
{
    public class Config
    {
        public static string package_name = "com.samplestudio.puzzle.google";
        // The store's public key for receipt checks: the billing stand-in checks none.
        public static string IAPKeyHash = string.Empty;
    }
}
