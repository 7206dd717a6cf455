/*
 * Runs the A* search on small square maps whose edge cells are 1 and inner cells 0, and checks the
 * path it leaves in MoveList: a detour round a wall, and nothing at all when the goal is blocked.
 */
using AStarSpace;
using Xunit;

namespace Game.Tests
{
    public class PathTests
    {
        [Fact]
        public void AStarFindsAWayRoundAWall()
        {
            // a 9x9 map walled round (as the game's maps are), with a wall at x = 4 from y = 1 to 5:
            // the way from (2,2) to (6,2) goes round its end, below y = 5
            Map map = BorderedMap(9);
            for (int y = 1; y <= 5; y++)
                map.MapData[4, y] = 1;
            AStar astar = new AStar(map);

            astar.Find(new Node { X = 2, Y = 2 }, new Node { X = 6, Y = 2 });

            Assert.NotEmpty(astar.MoveList);
            Node last = astar.MoveList[astar.MoveList.Count - 1];
            Assert.Equal((6, 2), ((int)last.X, (int)last.Y));
            Assert.DoesNotContain(astar.MoveList, n => map.MapData[n.X, n.Y] != 0);
            // The wall fills x = 4 for y 1 to 5 and the border holds y 8, so any crossing of that
            // column is at y 6 or 7.
            Assert.Contains(astar.MoveList, n => n.Y > 5);
        }

        [Fact]
        public void AStarFindsNoWayToABlockedCell()
        {
            Map map = BorderedMap(6);
            map.MapData[3, 3] = 1;
            AStar astar = new AStar(map);

            astar.Find(new Node { X = 1, Y = 1 }, new Node { X = 3, Y = 3 });

            Assert.Empty(astar.MoveList);
        }

        static Map BorderedMap(int size)
        {
            Map map = new Map { Width = size, Height = size, MapData = new byte[size, size] };
            for (int i = 0; i < size; i++)
                map.MapData[i, 0] = map.MapData[i, size - 1] = map.MapData[0, i] = map.MapData[size - 1, i] = 1;
            return map;
        }
    }
}
