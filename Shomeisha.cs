/*
 * Pairs a signer ID with a display name; the parameterless constructor leaves both null.
 */
namespace Prescription
{
    /// <summary>
    /// 署名者(署名者ID・署名者名)
    /// </summary>
    public class Shomeisha
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public Shomeisha()
        {
        }

        public Shomeisha(string id, string name)
        {
            ID = id;
            Name = name;
        }

        public string IDString()
        {
            return ID;
        }

        /// <summary>
        /// Returning the name lets list controls show the signer, while IDString supplies the ID.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
