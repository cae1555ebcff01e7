// Stand-in for the Unity engine's art assets: blank placeholders, as no art ships with the project.
namespace UnityEngine
{
    public class Texture : Object { }
}
