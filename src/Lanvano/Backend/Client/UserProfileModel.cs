/*
 * Profile data: colour and mood strings, with hobbies and spoken languages as arrays.
 */
namespace Lanvano.Backend.Client
{
    public class UserProfileModel
    {
        public string FavoriteColor;
        public string[] Hobbies;
        public string Mood;
        public string[] SpokenLanguages;
    }
}
