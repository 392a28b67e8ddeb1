/*
 * Helpshift interface that takes a method identifier, an API name and arguments.
 */
namespace Helpshift {
	public interface IWorkerMethodDispacther {
		void resolveAndCallApi(string methodIdentifier,string api, object[] args);
	}
}
