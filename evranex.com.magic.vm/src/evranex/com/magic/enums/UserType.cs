namespace evranex.com.magic.enums
{
    /// <summary>
    /// The kind of the signed-in user, named as the server's "userType".
    /// </summary>
    public enum UserType
    {
        GUEST,
        ASSESSMENT_STUDENT,
        STUDENT,
        ANONYMOUS,
        IND_STUDENT,
        IND_TEACHER,
        TEACHER,
        SCHOOL_ADMIN,
        DISTRICT_ADMIN,
        IND_USER,
        ECOM_USER,
        IND_LEARNER,
        LEARNER,
        SUPERVISOR,
        TESTER,
        Trial,
        Registered
    }
}
