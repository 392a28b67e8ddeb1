/*
 * Helpshift callback interface with a single, argument-free onDexLoaded method.
 */
namespace Helpshift {
	public interface IDexLoaderListener {
		void onDexLoaded ();
	}
}
