/*
 * Holds an admission reason's id and name with a counter id.
 */
namespace ViewModels.HIS.Views

{
    public class ConsumerAdmissionReason
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CounterId { get; set; }
    }
}
