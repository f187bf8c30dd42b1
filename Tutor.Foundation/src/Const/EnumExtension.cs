/*
 * Maps each Product edition to the Sentry project id its error reports go to, so each edition
 * reports separately.
 */
using System;

namespace Tutor.Foundation.Const
{
    public static class EnumExtension
    {
        public static string SentryId(this Product product)
        {
            switch (product)
            {
                case Product.TutorAdminWpf:
                    return "<SENTRY_ADMIN_PROJECT_ID>";
                case Product.TutorStudentWpf:
                    return "<SENTRY_STUDENT_PROJECT_ID>";
                case Product.TutorTeacherWpf:
                    return "<SENTRY_TEACHER_PROJECT_ID>";
                case Product.Test:
                    return "<SENTRY_TEST_PROJECT_ID>";
                default:
                    // An edition without a case throws rather than reporting under a wrong
                    // project, so adding a Product member needs a case here.
                    throw new ArgumentOutOfRangeException(nameof(product), product, null);
            }
        }
    }
}
