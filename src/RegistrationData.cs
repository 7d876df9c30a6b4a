/*
 * Plain holder of six text fields for a student's registration details.
 */
namespace Lorlevex
{
    public class RegistrationData
    {
        public string name;
        public string surname;
        public string city;
        public string school;
        public string email;
        public string phone;
    }
}
