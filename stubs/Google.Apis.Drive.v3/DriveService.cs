// Stand-in for Google.Apis.Drive.v3 (the package is not served here): the members the app's backup calls, with each
// account's app-data files kept in a local folder instead of on Google Drive. The folder is
// $GOOGLE_DRIVE_ROOT (default: a folder in the temp directory) / one sub-folder per access token.
using System.Security.Cryptography;
using System.Text;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Upload;

namespace Google.Apis.Drive.v3
{
    public class DriveService
    {
        public static class Scope
        {
            public const string DriveAppdata = "https://www.googleapis.com/auth/drive.appdata";
        }

        public DriveService(BaseClientService.Initializer initializer)
        {
            var token = ((ITokenAccess)initializer.HttpClientInitializer).GetAccessTokenForRequestAsync().GetAwaiter().GetResult();
            var account = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token ?? ""))).Substring(0, 16);
            var root = Environment.GetEnvironmentVariable("GOOGLE_DRIVE_ROOT") ?? Path.Combine(Path.GetTempPath(), "google-drive");
            Files = new FilesResource(Path.Combine(root, account));
        }

        public FilesResource Files { get; }
    }

    public class FilesResource
    {
        private readonly string folder;

        public FilesResource(string folder)
        {
            this.folder = folder;
        }

        private string PathOf(string id, string space) => Path.Combine(folder, space ?? "drive", id);

        public ListRequest List() => new ListRequest(this);

        public Request Delete(string id) => new Request(() =>
        {
            var content = Find(id);
            System.IO.File.Delete(content);
            System.IO.File.Delete(Path.ChangeExtension(content, ".json"));
        });

        public GetRequest Get(string id) => new GetRequest(Find(id));

        public CreateMediaUpload Create(Data.File body, Stream stream, string contentType) => new CreateMediaUpload(this, body, stream);

        private string Find(string id) => Directory.Exists(folder)
            ? Directory.EnumerateFiles(folder, id + ".content", SearchOption.AllDirectories).FirstOrDefault() ?? throw new FileNotFoundException(id)
            : throw new FileNotFoundException(id);

        public class Request
        {
            private readonly Action action;

            public Request(Action action)
            {
                this.action = action;
            }

            public string Execute()
            {
                action();
                return string.Empty;
            }
        }

        public class ListRequest
        {
            private readonly FilesResource files;

            public ListRequest(FilesResource files)
            {
                this.files = files;
            }

            public string Spaces { get; set; }

            public Data.FileList Execute()
            {
                var dir = Path.Combine(files.folder, Spaces ?? "drive");
                var found = Directory.Exists(dir)
                    ? Directory.EnumerateFiles(dir, "*.json").Select(f => Newtonsoft.Json.JsonConvert.DeserializeObject<Data.File>(System.IO.File.ReadAllText(f))).ToList()
                    : new List<Data.File>();
                return new Data.FileList { Files = found };
            }
        }

        public class GetRequest
        {
            private readonly string path;

            public GetRequest(string path)
            {
                this.path = path;
            }

            public void Download(Stream stream)
            {
                using var file = System.IO.File.OpenRead(path);
                file.CopyTo(stream);
            }
        }

        public class CreateMediaUpload
        {
            private readonly FilesResource files;
            private readonly Data.File body;
            private readonly Stream stream;

            public CreateMediaUpload(FilesResource files, Data.File body, Stream stream)
            {
                this.files = files;
                this.body = body;
                this.stream = stream;
            }

            public IUploadProgress Upload()
            {
                try
                {
                    body.Id = Guid.NewGuid().ToString("N");
                    var path = files.PathOf(body.Id, body.Parents?.FirstOrDefault());
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var file = System.IO.File.Create(path + ".content"))
                    {
                        stream.CopyTo(file);
                    }
                    System.IO.File.WriteAllText(path + ".json", Newtonsoft.Json.JsonConvert.SerializeObject(body));
                    return new Progress { Status = UploadStatus.Completed, BytesSent = stream.Length };
                }
                catch (Exception e)
                {
                    return new Progress { Status = UploadStatus.Failed, Exception = e };
                }
            }

            private class Progress : IUploadProgress
            {
                public UploadStatus Status { get; set; }
                public long BytesSent { get; set; }
                public Exception Exception { get; set; }
            }
        }
    }
}

namespace Google.Apis.Drive.v3.Data
{
    public class File
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MimeType { get; set; }
        public IList<string> Parents { get; set; }
    }

    public class FileList
    {
        public IList<File> Files { get; set; }
    }
}
