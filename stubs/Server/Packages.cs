// The package host of the game server stand-in: the files of the package folder under /data/.
using System.IO;

namespace GameServer
{
    public class Packages : Area
    {
        public override void Register(Routes routes)
        {
            routes.Add("GET", "data/*", Get);
        }

        object Get(Call call)
        {
            string root = Path.GetFullPath(Server.PackageFolder);
            string path = Path.GetFullPath(Path.Combine(root, call.Parts["*"]));
            if (!path.StartsWith(root) || !File.Exists(path))
                throw new HttpError(404, "No such file");
            return File.ReadAllBytes(path);
        }
    }
}
