// Stand-in for Unity IAP's receipt-validation support (namespace UnityEngine.Purchasing.Security; it also
// makes the namespace UnityEngine.Purchasing that AnalyticsInfoWrapper imports). Obfuscator decodes nothing:
// the receipt keys stay hidden.
namespace UnityEngine.Purchasing.Security
{
	public static class Obfuscator
	{
		// Returns its input untouched; order and key are not applied.
		public static byte[] DeObfuscate(byte[] data, int[] order, int key) { return data; }
	}
}
