// Stand-in of the app's HTTP API server: the endpoints the hub and the coding world call (user info, notices, homework, classes and courses, saved code and maps), from the data file and what users changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public partial class Server
    {
        public class SchoolClass
        {
            public string classId { get; set; }
            public string className { get; set; }
            public string schoolId { get; set; }
            public string schoolName { get; set; }
            public string teacherId { get; set; }
            public string teacherName { get; set; }
            public string createTime { get; set; }
            public List<string> students { get; set; } = new List<string>();
            /// <summary>班级开的课和它在班里的状态 ("0" 未开始, "1" 进行中, "2" 已结束).</summary>
            public List<ClassCourse> courses { get; set; } = new List<ClassCourse>();
        }
        public class ClassCourse
        {
            public string courseId { get; set; }
            public string status { get; set; }
        }
        public class Course
        {
            public string courseId { get; set; }
            public string courseName { get; set; }
            public string chapterId { get; set; }
            public string chapterName { get; set; }
            /// <summary>完成作业要求.</summary>
            public string homework { get; set; }
            /// <summary>课程开始时的地图和积木 (应用把它当 StudentCode 带进编程世界).</summary>
            public JsonNode code { get; set; }
            /// <summary>课后题: {id, type, desc, answers[{option, desc}], rightAnswer}.</summary>
            public List<JsonObject> questions { get; set; } = new List<JsonObject>();
        }
        public class HomeworkItem
        {
            public string classId { get; set; }
            public string courseId { get; set; }
            public string homeworkTime { get; set; }
        }
        public class Notice
        {
            public string id { get; set; }
            public string title { get; set; }
            public string content { get; set; }
            public string createTime { get; set; }
        }
        partial class Data
        {
            public List<SchoolClass> classes { get; set; } = new List<SchoolClass>();
            public List<Course> courses { get; set; } = new List<Course>();
            public List<HomeworkItem> homework { get; set; } = new List<HomeworkItem>();
            public List<Notice> notices { get; set; } = new List<Notice>();
            public string ttsToken { get; set; } = "";
        }

        class Done { public string answer, accuracy; }
        class FreeMap { public string code, name, createTime, updateTime; }

        Data hub;
        /// <summary>放进字符串字段里的 JSON (题目, 课程代码): 中文原样写出.</summary>
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        /// <summary>交过的作业: (userId, courseId).</summary>
        readonly Dictionary<(string, string), Done> homeworkDone = new Dictionary<(string, string), Done>();
        /// <summary>学生在课里存的代码: (userId, classId, courseId).</summary>
        readonly Dictionary<(string, string, string), string> studentCodes = new Dictionary<(string, string, string), string>();
        /// <summary>自由模式的存档: (userId, slot).</summary>
        readonly Dictionary<(string, string), FreeMap> freeMaps = new Dictionary<(string, string), FreeMap>();
        /// <summary>章节和剧情的进度与代码: (studentId, id).</summary>
        readonly Dictionary<(string, string), string> chapterProgress = new Dictionary<(string, string), string>();
        readonly Dictionary<(string, string), string> chapterCodes = new Dictionary<(string, string), string>();
        readonly Dictionary<(string, string), string> storyProgress = new Dictionary<(string, string), string>();

        JsonObject HubAnswer(string path, Dictionary<string, string> args, Session session)
        {
            switch (path)
            {
                case "/zhima/user/getInfo": return GetInfo(Arg(args, "userId"));
                case "/zhima/user/updateInfo": return UpdateInfo(Arg(args, "userId"), Arg(args, "nickname"));
                case "/zhima/user/recentNotify": return RecentNotify();
                case "/zhima/user/getHomework": return GetHomework(Arg(args, "userId"));
                case "/zhima/course/getQuestions": return GetQuestions(Arg(args, "courseId"), session);
                case "/zhima/user/doHomework": return DoHomework(Arg(args, "userId"), Arg(args, "answer"), Arg(args, "accuracy"), session);
                case "/zhima/class/getAllExperience": return GetAllExperience(Arg(args, "classId"), Arg(args, "teacherId"));
                case "/zhima/course/getAllCourses": return GetAllCourses(Arg(args, "userId"));
                case "/zhima/course/getInfoForUser": return GetInfoForUser(Arg(args, "classId"), Arg(args, "userId"), Arg(args, "courseId"));
                case "/zhima/course/saveCodeForUser": return SaveCodeForUser(Arg(args, "userId"), Arg(args, "classId"), Arg(args, "courseId"), Arg(args, "code"));
                case "/zhima/course/getChapterInfo": return GetChapterInfo(Arg(args, "chapterId"));
                case "/zhima/user/getTtsToken": return GetTtsToken(Arg(args, "userId"));
                case "/zhima/user/getFreeModelName": return GetFreeModelName(Arg(args, "userId"));
                case "/zhima/user/getFreeBuilding": return GetFreeBuilding(Arg(args, "userId"), Arg(args, "slot"));
                case "/zhima/user/saveFreeBuilding": return SaveFreeBuilding(Arg(args, "userId"), Arg(args, "slot"), Arg(args, "code"), Arg(args, "name"));
                case "/zhima/user/deleteFreeModelMap": return DeleteFreeModelMap(Arg(args, "userId"), Arg(args, "slot"));
                case "/zhima/user/saveStoryProgress": return Save(storyProgress, Arg(args, "studentId"), Arg(args, "localStoryId"), Arg(args, "status"));
                case "/zhima/user/saveChapterProgress": return Save(chapterProgress, Arg(args, "studentId"), Arg(args, "localChapterId"), Arg(args, "status"));
                case "/zhima/user/saveChapterCode": return Save(chapterCodes, Arg(args, "studentId"), Arg(args, "localChapterId"), Arg(args, "code"));
                case "/zhima/user/loadChapterCode": return LoadChapterCode(Arg(args, "studentId"), Arg(args, "localChapterId"));
            }
            return null;
        }

        User UserById(string userId) { return users.Values.FirstOrDefault(u => u.userId == userId); }
        IEnumerable<SchoolClass> ClassesOf(string userId) { return hub.classes.Where(c => c.students.Contains(userId)); }
        Course CourseById(string courseId) { return hub.courses.FirstOrDefault(c => c.courseId == courseId); }
        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>用户信息和他所在的班级; -1 没有这个用户.</summary>
        JsonObject GetInfo(string userId)
        {
            var user = UserById(userId);
            if (user == null) return Result(-1, "用户不存在");
            var r = Result(0, "成功");
            r["picUrl"] = user.picUrl ?? "";
            r["sex"] = user.sex ?? "";
            r["nickname"] = user.nickname ?? "";
            r["name"] = user.name ?? "";
            var classes = new JsonArray();
            foreach (var c in ClassesOf(userId))
                classes.Add(new JsonObject
                {
                    ["teacherName"] = c.teacherName, ["teacherId"] = c.teacherId, ["schoolName"] = c.schoolName, ["schoolId"] = c.schoolId,
                    ["className"] = c.className, ["classId"] = c.classId, ["createTime"] = c.createTime
                });
            r["classesInfo"] = classes;
            return r;
        }

        /// <summary>改昵称 (之后 getInfo 给新的); -1 没有这个用户, -2 昵称为空.</summary>
        JsonObject UpdateInfo(string userId, string nickname)
        {
            var user = UserById(userId);
            if (user == null) return Result(-1, "用户不存在");
            if (nickname.Trim() == "") return Result(-2, "昵称为空");
            user.nickname = nickname;
            return Result(0, "修改成功");
        }

        JsonObject RecentNotify()
        {
            var r = Result(0, "成功");
            var list = new JsonArray();
            foreach (var n in hub.notices)
                list.Add(new JsonObject { ["id"] = n.id, ["title"] = n.title, ["content"] = n.content, ["createTime"] = n.createTime });
            r["notifyInfos"] = list;
            return r;
        }

        /// <summary>用户各班布置的作业; 交过的带上答案和正确率. -1 没有这个用户.</summary>
        JsonObject GetHomework(string userId)
        {
            if (UserById(userId) == null) return Result(-1, "用户不存在");
            var classIds = ClassesOf(userId).Select(c => c.classId).ToList();
            var list = new JsonArray();
            foreach (var h in hub.homework.Where(h => classIds.Contains(h.classId)))
            {
                var course = CourseById(h.courseId);
                homeworkDone.TryGetValue((userId, h.courseId), out var done);
                list.Add(new JsonObject
                {
                    ["courseId"] = h.courseId, ["courseName"] = course?.courseName ?? "",
                    ["accuracy"] = done?.accuracy ?? "", ["answer"] = done?.answer ?? "", ["homeworkTime"] = h.homeworkTime
                });
            }
            var r = Result(0, "成功");
            r["homeworkInfos"] = list;
            return r;
        }

        /// <summary>
        /// 课后题: 每题的 question 是一个 JSON 数组的文本 [{type, desc, answers, rightAnswer}]. 记下这个会话在做哪门课的作业.
        /// -1 没有这门课.
        /// </summary>
        JsonObject GetQuestions(string courseId, Session session)
        {
            var course = CourseById(courseId);
            if (course == null) return Result(-1, "课程不存在");
            session.homeworkCourse = courseId;
            var list = new JsonArray();
            foreach (var q in course.questions)
            {
                var body = new JsonObject { ["type"] = q["type"]?.DeepClone(), ["desc"] = q["desc"]?.DeepClone(), ["answers"] = q["answers"]?.DeepClone(), ["rightAnswer"] = q["rightAnswer"]?.DeepClone() };
                list.Add(new JsonObject { ["id"] = q["id"]?.DeepClone(), ["question"] = new JsonArray(body).ToJsonString(Plain) });
            }
            var r = Result(0, "成功");
            r["questions"] = list;
            return r;
        }

        /// <summary>交作业 (请求里没有课程: 是这个会话最近取过题目的那门); -1 没有这个用户或没取过题目.</summary>
        JsonObject DoHomework(string userId, string answer, string accuracy, Session session)
        {
            if (UserById(userId) == null || session.homeworkCourse == null) return Result(-1, "没有要交的作业");
            homeworkDone[(userId, session.homeworkCourse)] = new Done { answer = answer, accuracy = accuracy };
            return Result(0, "提交成功");
        }

        /// <summary>班级的课和状态; -1 没有这个班 (或不是这个老师的班).</summary>
        JsonObject GetAllExperience(string classId, string teacherId)
        {
            var c = hub.classes.FirstOrDefault(x => x.classId == classId && x.teacherId == teacherId);
            if (c == null) return Result(-1, "班级不存在");
            var list = new JsonArray();
            foreach (var cc in c.courses)
            {
                var course = CourseById(cc.courseId);
                list.Add(new JsonObject { ["courseId"] = cc.courseId, ["status"] = cc.status, ["homework"] = course?.homework ?? "", ["courseName"] = course?.courseName ?? "" });
            }
            var r = Result(0, "成功");
            r["courseInfo"] = list;
            return r;
        }

        /// <summary>用户所有班级的课 (同一门课只列一次).</summary>
        JsonObject GetAllCourses(string userId)
        {
            if (UserById(userId) == null) return Result(-1, "用户不存在");
            var list = new JsonArray();
            foreach (var id in ClassesOf(userId).SelectMany(c => c.courses).Select(cc => cc.courseId).Distinct())
            {
                var course = CourseById(id);
                if (course == null) continue;
                list.Add(new JsonObject { ["courseId"] = course.courseId, ["showName"] = course.courseName, ["chapterId"] = course.chapterId, ["chapterName"] = course.chapterName });
            }
            var r = Result(0, "成功");
            r["courseInfos"] = list;
            return r;
        }

        /// <summary>学生进一门课: 课在班里的状态, 学生存过的代码 (没存过就是课程开始时的), 作业要求和章节. -1 用户不在这个班或班里没有这门课.</summary>
        JsonObject GetInfoForUser(string classId, string userId, string courseId)
        {
            var c = hub.classes.FirstOrDefault(x => x.classId == classId && x.students.Contains(userId));
            var cc = c?.courses.FirstOrDefault(x => x.courseId == courseId);
            var course = CourseById(courseId);
            if (cc == null || course == null) return Result(-1, "班级里没有这门课");
            if (!studentCodes.TryGetValue((userId, classId, courseId), out var code)) code = course.code?.ToJsonString(Plain) ?? "";
            var r = Result(0, "成功");
            r["courseStatus"] = cc.status;
            r["code"] = code;
            r["homework"] = course.homework ?? "";
            r["chapterId"] = course.chapterId;
            r["chapterName"] = course.chapterName;
            return r;
        }

        /// <summary>存学生在课里的代码; -1 用户不在这个班或班里没有这门课.</summary>
        JsonObject SaveCodeForUser(string userId, string classId, string courseId, string code)
        {
            var c = hub.classes.FirstOrDefault(x => x.classId == classId && x.students.Contains(userId));
            if (c == null || !c.courses.Any(x => x.courseId == courseId)) return Result(-1, "班级里没有这门课");
            studentCodes[(userId, classId, courseId)] = code;
            return Result(0, "保存成功");
        }

        JsonObject GetChapterInfo(string chapterId)
        {
            var course = hub.courses.FirstOrDefault(c => c.chapterId == chapterId);
            if (course == null) return Result(-1, "章节不存在");
            var r = Result(0, "成功");
            r["chapterName"] = course.chapterName;
            return r;
        }

        JsonObject GetTtsToken(string userId)
        {
            if (UserById(userId) == null) return Result(-1, "用户不存在");
            var r = Result(0, "成功");
            r["token"] = hub.ttsToken;
            return r;
        }

        /// <summary>自由模式各存档位的名字 (没有存档时是空列表).</summary>
        JsonObject GetFreeModelName(string userId)
        {
            if (UserById(userId) == null) return Result(-1, "用户不存在");
            var list = new JsonArray();
            foreach (var kv in freeMaps.Where(kv => kv.Key.Item1 == userId).OrderBy(kv => kv.Key.Item2))
                list.Add(new JsonObject { ["slot"] = kv.Key.Item2, ["name"] = kv.Value.name });
            var r = Result(0, "成功");
            r["mapInfos"] = list;
            return r;
        }

        /// <summary>读一个存档位; -1 这个位置没有存档.</summary>
        JsonObject GetFreeBuilding(string userId, string slot)
        {
            if (!freeMaps.TryGetValue((userId, slot), out var m)) return Result(-1, "没有存档");
            var r = Result(0, "成功");
            r["code"] = m.code;
            r["name"] = m.name;
            r["createTime"] = m.createTime;
            r["updateTime"] = m.updateTime;
            return r;
        }

        /// <summary>存到一个存档位 (已有的覆盖, 保留创建时间); -1 没有这个用户, -2 位置为空.</summary>
        JsonObject SaveFreeBuilding(string userId, string slot, string code, string name)
        {
            if (UserById(userId) == null) return Result(-1, "用户不存在");
            if (slot == "") return Result(-2, "存档位为空");
            freeMaps.TryGetValue((userId, slot), out var old);
            freeMaps[(userId, slot)] = new FreeMap { code = code, name = name, createTime = old?.createTime ?? Now(), updateTime = Now() };
            return Result(0, "保存成功");
        }

        /// <summary>删一个存档位; -1 这个位置没有存档.</summary>
        JsonObject DeleteFreeModelMap(string userId, string slot)
        {
            if (!freeMaps.Remove((userId, slot))) return Result(-1, "没有存档");
            return Result(0, "删除成功");
        }

        /// <summary>进度和章节代码: (学生, 章节或剧情) 记一个值; -1 没有这个用户.</summary>
        JsonObject Save(Dictionary<(string, string), string> store, string studentId, string id, string value)
        {
            if (UserById(studentId) == null) return Result(-1, "用户不存在");
            store[(studentId, id)] = value;
            return Result(0, "保存成功");
        }

        JsonObject LoadChapterCode(string studentId, string localChapterId)
        {
            if (!chapterCodes.TryGetValue((studentId, localChapterId), out var code)) return Result(-1, "没有存过代码");
            var r = Result(0, "成功");
            r["code"] = code;
            return r;
        }
    }
}
