// Stand-in for Combu's demo user class (the asset is not available here): the local user's class.
public class CombuDemoUser : Combu.User
{
}
