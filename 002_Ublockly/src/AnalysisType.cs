
/// <summary>
/// 返回信息的解析类型 (HttpAysResult.ResultAnalysis 按它选返回类)
/// </summary>
public enum AnalysisType
{
    /// <summary>
    /// Default is 0, so an unset field or default(AnalysisType) selects Default, and each later
    /// member counts up by one in declaration order.
    /// </summary>
    Default,
    Register,
    GetValidationCode,
    SendValidateCode,
    Login,
    UserInfo,
    Questions,
    HomeworkList,
    DoHomework,
    GetFreeModelNames,
    GetFreeBuilding,
    SaveFreeBuilding,
    DeleteFreeModelMap,
    GetCourseInfo,
    GetAllCourses,
    GetAllExperience,
    RecentNotify,
    GetChapterInfo,
    SaveStudentCode,
    GetTtsToken,
    ResetPwd,
}
