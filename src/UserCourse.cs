namespace Briletro
{
using System;

public class UserCourse
{
    public string subscription_type;
    /// <summary>
    /// type gives the course kind; isTrial marks a trial period.
    /// </summary>
    public CourseType type;
    public bool isTrial;
    public string limit_dt; // DateTime(yyyy-MM-dd HH:mm:ss)
    /// <summary>
    /// Parsed form of limit_dt; it is not filled in by this class.
    /// </summary>
    public DateTime limit_DateTime; // limit_dt to DateTime
}
}
