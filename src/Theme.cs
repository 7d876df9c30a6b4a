/*
 * A theme's number and name. ToString gives "3. name", which is what a list box shows for each
 * item.
 */
namespace Lorlevex
{
    public class Theme
    {
        public int theme_id;
        public string name;

        public Theme(int theme_id, string name)
        {
            this.theme_id = theme_id;
            this.name = name;
        }

        public override string ToString()
        {
            return theme_id + ". " + name;
        }
    }
}
