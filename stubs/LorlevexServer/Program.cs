// Stand-in for the driving school's server, which cannot be had here: it serves the course
// package, the lection packages and the student API that LorlevexApi calls, from stubs/data.
// Usage: LorlevexServer <port> [state-file]
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

class LorlevexServer
{
    const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

    JObject serverJson;
    JObject course;
    JObject lections = new JObject();
    Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    string stateFile;
    // tokens: token -> login; devices, progress, results (uuid -> result) by login; questions; reviewsRead
    JObject state = new JObject
    {
        ["tokens"] = new JObject(), ["devices"] = new JObject(), ["progress"] = new JObject(),
        ["results"] = new JObject(), ["questions"] = new JArray(), ["reviewsRead"] = new JArray()
    };

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "data", "server.json")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        }
        var server = new LorlevexServer(Path.Combine(dir, "data"), args.Length > 1 ? args[1] : null);
        server.run(int.Parse(args[0]));
    }

    LorlevexServer(string dataDir, string stateFile)
    {
        serverJson = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "server.json")));
        this.stateFile = stateFile;
        if (stateFile != null && File.Exists(stateFile))
        {
            state = JObject.Parse(File.ReadAllText(stateFile));
        }
        buildPackages(Path.Combine(dataDir, "course"));
    }

    static string sha256(string s)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    // The course package holds the whole folder; a lection package holds the questions and
    // that one theme's lection.
    void buildPackages(string courseDir)
    {
        course = JObject.Parse(File.ReadAllText(Path.Combine(courseDir, "version.json")));
        var entries = Directory.GetFiles(courseDir, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(courseDir, f).Replace('\\', '/')).ToList();
        files[(string)course["version"] + ".asd"] = zip(courseDir, entries);

        var themes = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(courseDir, "questions", "themes.json")))["themes"];
        foreach (var theme in themes.Properties().Select(p => p.Name))
        {
            var lectionEntries = entries.Where(e => !e.StartsWith("questions/images/") &&
                (!e.StartsWith("lections/") || e == "lections/question.png" ||
                 e == $"lections/{theme}.htm" || e.StartsWith($"lections/{theme}.files/"))).ToList();
            files[$"lection{theme}.asd"] = zip(courseDir, lectionEntries);
            var date = File.GetLastWriteTime(Path.Combine(courseDir, "lections", theme + ".htm"));
            lections[theme] = new JObject { ["https_link"] = $"/files/lection{theme}.asd", ["date"] = date.ToString(DATE_FORMAT) };
        }
    }

    static byte[] zip(string courseDir, List<string> entries)
    {
        using var zipFile = new ZipFile();
        zipFile.Password = sha256(sha256("qwerty") + sha256("self"));
        foreach (var entry in entries)
        {
            zipFile.AddEntry(entry, File.ReadAllBytes(Path.Combine(courseDir, entry)));
        }
        var stream = new MemoryStream();
        zipFile.Save(stream);
        return stream.ToArray();
    }

    void run(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Listening on http://127.0.0.1:{port}/");
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                handle(context);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    void handle(HttpListenerContext context)
    {
        var request = context.Request;
        string path = request.Url.AbsolutePath;
        string host = "http://" + request.Url.Authority;
        if (path.StartsWith("/files/") && files.TryGetValue(path.Substring("/files/".Length), out var bytes))
        {
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            return;
        }
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
        JObject answer = Path.GetFileName(path) switch
        {
            "version.json" => new JObject(course) { ["link"] = $"{host}/files/{course["version"]}.asd" },
            "lections.json" => lectionsWithHost(host),
            "auth.php" => auth(form),
            "lock.php" => withStudent(form, s => data(new JObject { ["max_block"] = s["max_block"], ["max_block_text"] = s["max_block_text"] })),
            "additionalQuestions.php" => withStudent(form, s => data(new JObject { ["need_use_additional_questions"] = s["additional_questions"] })),
            "sync.php" => withStudent(form, s => sync(s, form)),
            "getDutySettings.php" => data(new JObject { ["duty"] = serverJson["duty"] }),
            "faq.php" => data(serverJson["faq"]),
            "explain.php" => withStudent(form, s => explain(form["answer_code"])),
            "askQuestion.php" => withStudent(form, s => askQuestion((string)s["login"], form["question"], form["question_text"])),
            "askQuestionNotReg.php" => askQuestion(form["email"], "", form["question_text"]),
            _ => null
        };
        if (answer == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    static JObject data(JToken value)
    {
        return new JObject { ["data"] = value };
    }

    static JObject error(int code)
    {
        return new JObject { ["code"] = code };
    }

    JObject lectionsWithHost(string host)
    {
        var answer = (JObject)lections.DeepClone();
        foreach (var property in answer.Properties())
        {
            property.Value["https_link"] = host + property.Value["https_link"];
        }
        return answer;
    }

    JObject student(string login)
    {
        return serverJson["students"].Children<JObject>().FirstOrDefault(s => (string)s["login"] == login);
    }

    JObject withStudent(NameValueCollection form, Func<JObject, JObject> action)
    {
        string login = (string)state["tokens"][form["token"] ?? ""];
        return login == null ? error(4) : action(student(login));
    }

    JObject auth(NameValueCollection form)
    {
        var s = student(form["login"]);
        if (s == null || (string)s["password"] != form["password"])
        {
            return error(4);
        }
        if ((bool)s["blocked"])
        {
            return error(6);
        }
        string login = (string)s["login"];
        var devices = (JArray)(state["devices"][login] ??= new JArray());
        if (!devices.Any(d => (string)d == form["device_description"]))
        {
            if (devices.Count >= (int)s["max_devices"])
            {
                return error(5);
            }
            devices.Add(form["device_description"]);
        }
        string token = Guid.NewGuid().ToString("N");
        state["tokens"][token] = login;
        save();
        return data(new JObject { ["token"] = token, ["name"] = s["name"] });
    }

    // Progress is the larger of the kept and the sent values; results are kept by uuid.
    JObject sync(JObject s, NameValueCollection form)
    {
        string login = (string)s["login"];
        var progress = (JObject)(state["progress"][login] ??= s["progress"].DeepClone());
        foreach (var key in new[] { "currentLevel", "visibleLections", "visibleTrainings" })
        {
            progress[key] = Math.Max((int)progress[key], int.Parse(form[key]));
        }
        progress["isCompleted"] = (bool)progress["isCompleted"] || form["isCompleted"] == "1";

        var results = (JObject)(state["results"][login] ??= new JObject());
        var received = new JArray();
        foreach (var result in JArray.Parse(form["data"]))
        {
            results[(string)result["uuid"]] = result;
            received.Add(result["uuid"]);
        }

        var reviewsRead = (JArray)state["reviewsRead"];
        bool reviewsAvailable = (int)s["reviews"] > 0 && !reviewsRead.Any(l => (string)l == login);
        if (reviewsAvailable)
        {
            reviewsRead.Add(login);
        }
        save();
        var answer = (JObject)progress.DeepClone();
        answer["reviewsAvailable"] = reviewsAvailable;
        answer["received"] = received;
        return data(answer);
    }

    // answer_code: <version>-<theme>-<question>-<answer>
    JObject explain(string answerCode)
    {
        var parts = answerCode.Split('-');
        return data(new JObject { ["comment"] = (string)serverJson["explanations"][parts[1] + "_" + parts[2]] ?? "" });
    }

    JObject askQuestion(string from, string questionCode, string text)
    {
        Console.WriteLine($"Вопрос от {from} {questionCode}: {text}");
        ((JArray)state["questions"]).Add(new JObject { ["from"] = from, ["question"] = questionCode, ["text"] = text });
        save();
        return data(new JObject { ["title"] = "Вопрос отправлен", ["message"] = "Преподаватель ответит Вам в ближайшее время." });
    }

    void save()
    {
        if (stateFile != null)
        {
            File.WriteAllText(stateFile, state.ToString());
        }
    }
}
