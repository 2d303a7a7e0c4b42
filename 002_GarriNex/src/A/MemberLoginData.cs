/*
 * A plain value type for one member, holding ids, map and world, a position with direction, a
 * state, four double ratios and two integer options.
 */
namespace A
{
    public struct MemberLoginData
    {
        public long member_id;
        public int map_id;
        public int world_id;
        public int position_x;
        public int position_y;
        public int position_direction;
        public int state;
        public double ratio_x;
        public double ratio_y;
        public double ratio_z;
        public double ratio_w;
        public int option_1;
        public int option_2;
    }
}
