// The paid courses (subscriptions) of the user (UserData.courseManager); none until the server says so.
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class CourseManager
	{
		public List<UserCourse> courses = new List<UserCourse>();
		// コース情報の確認に失敗したか
		public bool error;

		public bool isError()
		{
			return error;
		}

		// A course counts until its limit (an unset limit does not expire).
		private bool IsValid(UserCourse course)
		{
			return course.limit_DateTime == default(DateTime) || DateTime.Now < course.limit_DateTime;
		}

		// CourseType.Free accepts either course.
		public bool IsCourse(CourseType type)
		{
			return courses.Exists(c => IsValid(c) && (type == CourseType.Free || c.type == type));
		}

		public bool isAnyCourse()
		{
			return IsCourse(CourseType.Free);
		}
	}
}
