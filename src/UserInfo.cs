/*
 * User id and username compared by value; Empty is a fresh instance holding two empty strings.
 */
namespace Priberex.DddInfrastructure.Core;

public class UserInfo : ValueObject<UserInfo>
{
    public static UserInfo Empty => new(string.Empty, string.Empty);
    
    public string Id { get; init; }
    public string Username { get; init; }

    public UserInfo(string id, string username)
    {
        Id = id;
        Username = username;
    }
}
