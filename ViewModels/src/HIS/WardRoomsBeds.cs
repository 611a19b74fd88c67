namespace ViewModels.HIS
{
    /// <summary>
    /// A room of a ward (a Locations row of type Room under the ward).
    /// </summary>
    public class RoomViewmodel
    {
        public int Id { get; set; }
        public string RoomName { get; set; }
        public int WardID { get; set; }
    }

    /// <summary>
    /// A bed of a room (a Locations row of type Bed under the room).
    /// </summary>
    public class BedViewmodel
    {
        public int Id { get; set; }
        public string BedName { get; set; }
        public int RoomId { get; set; }
    }
}
