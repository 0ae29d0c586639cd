// Stand-in for the engine's UI and SceneManagement modules: the scripts name them and use none of
// their types.
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
