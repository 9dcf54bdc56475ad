/*
 * MicroSoftGetLoop.c - the program's native loop search (MicroSoftGetLoop.dll), called
 * through P/Invoke from src/CalculateFacade/PipeNetworkQueries.cs.  See MicroSoftGetLoop.h
 * for the contract.
 *
 * Depth-first search from the fore node: at a house's supply end (intHouseNumber >= 0,
 * no leaving pipe) the search continues, once, from the node with the same house number
 * and no entering pipe; otherwise it follows the leaving pipes in array (canvas) order,
 * never reusing a pipe already on the path.  A path is a loop when it reaches the back
 * node after crossing a house.  Stateless: everything lives in one Search per call.
 */
#include "MicroSoftGetLoop.h"

#include <stddef.h>
#include <stdlib.h>

#define LOOP_TRUE 1
#define LOOP_FALSE 0

/* The layouts the C# marshaler produces (LayoutKind.Sequential, pack 8). */
#define LAYOUT_ASSERT(cond, name) typedef char layout_assert_##name[(cond) ? 1 : -1]
LAYOUT_ASSERT(sizeof(PIPE_STRUCT) == 32, pipe_size);
LAYOUT_ASSERT(offsetof(PIPE_STRUCT, headLoad) == 0, pipe_headLoad);
LAYOUT_ASSERT(offsetof(PIPE_STRUCT, referanceData) == 8, pipe_referanceData);
LAYOUT_ASSERT(offsetof(PIPE_STRUCT, pipeIntNumber) == 16, pipe_number);
LAYOUT_ASSERT(offsetof(PIPE_STRUCT, pipeForeNodeIntNumber) == 20, pipe_fore);
LAYOUT_ASSERT(offsetof(PIPE_STRUCT, pipeBackNodeIntNumber) == 24, pipe_back);
LAYOUT_ASSERT(sizeof(PIPELIST_STRUCT) == 16, list_size);
LAYOUT_ASSERT(offsetof(PIPELIST_STRUCT, intPipeNumber) == 0, list_number);
LAYOUT_ASSERT(offsetof(PIPELIST_STRUCT, matrix) == 8, list_matrix);
LAYOUT_ASSERT(sizeof(NODE_STRUCT) == 24, node_size);
LAYOUT_ASSERT(offsetof(NODE_STRUCT, referanceData) == 0, node_referanceData);
LAYOUT_ASSERT(offsetof(NODE_STRUCT, nodeIntNumber) == 8, node_number);
LAYOUT_ASSERT(offsetof(NODE_STRUCT, intEnterPipeNumber) == 12, node_enter);
LAYOUT_ASSERT(offsetof(NODE_STRUCT, intExitPipeNumber) == 16, node_exit);
LAYOUT_ASSERT(offsetof(NODE_STRUCT, intHouseNumber) == 20, node_house);

typedef struct Search {
    PIPE_STRUCT **pipes;
    int pipesCount;
    NODE_STRUCT **nodes;
    int nodesCount;
    int *foreIdx, *backIdx;     /* node index of each pipe's ends, -1 if not in the array */
    unsigned char *excluded;    /* pipe is on the reference loop (GetBalanceLoops) */
    unsigned char *onPath;
    int *path;                  /* pipe indices of the current path */
    int depth;
    int backNode;               /* node index of ptBackNode */
    int needFather, father;     /* control loops: keep paths containing this pipe number */
    PIPELIST_STRUCT **lists, **flat;
    long long listCap, flatCap, loops, used;
} Search;

/* Node numbers are sparse keys: look them up, never index by them. */
static int find_node(NODE_STRUCT **nodes, int count, int number)
{
    int i;
    for (i = 0; i < count; i++)
        if (nodes[i]->nodeIntNumber == number)
            return i;
    return -1;
}

/* The fore/back argument must be the array's node: the C# passes an empty Node
   (number 0, no pipes, no house) when it finds no start or end node. */
static int same_node(const NODE_STRUCT *a, const NODE_STRUCT *b)
{
    return a->nodeIntNumber == b->nodeIntNumber && a->intEnterPipeNumber == b->intEnterPipeNumber
        && a->intExitPipeNumber == b->intExitPipeNumber && a->intHouseNumber == b->intHouseNumber;
}

/* Appends the current path as one loop.  Returns 0 when it does not fit. */
static int emit(Search *s)
{
    int k;
    if (s->needFather) {
        for (k = 0; k < s->depth && s->pipes[s->path[k]]->pipeIntNumber != s->father; k++) {
        }
        if (k == s->depth)
            return 1; /* not through the valve: not a control loop */
    }
    if (s->loops >= s->listCap || s->used + s->depth > s->flatCap || s->lists[s->loops] == NULL)
        return 0;
    for (k = 0; k < s->depth; k++)
        if (s->flat[s->used + k] == NULL)
            return 0;
    s->lists[s->loops]->intPipeNumber = s->depth;
    for (k = 0; k < s->depth; k++)
        s->flat[s->used + k]->intPipeNumber = s->pipes[s->path[k]]->pipeIntNumber;
    s->loops++;
    s->used += s->depth;
    return 1;
}

/* Depth is bounded by pipesCount + 2: each pipe is used once, a house crossed once. */
static int dfs(Search *s, int node, int crossed)
{
    const NODE_STRUCT *n = s->nodes[node];
    int i, ok;

    if (node == s->backNode && crossed)
        return emit(s);
    if (!crossed && n->intHouseNumber >= 0 && n->intExitPipeNumber == 0) {
        /* House supply end: continue from the same house's return start. */
        for (i = 0; i < s->nodesCount; i++)
            if (i != node && s->nodes[i]->intHouseNumber == n->intHouseNumber
                && s->nodes[i]->intEnterPipeNumber == 0)
                return dfs(s, i, 1);
        return 1; /* house without a return start: dead end */
    }
    for (i = 0; i < s->pipesCount; i++) {
        if (s->foreIdx[i] != node || s->backIdx[i] < 0 || s->onPath[i] || s->excluded[i])
            continue;
        s->onPath[i] = 1;
        s->path[s->depth++] = i;
        ok = dfs(s, s->backIdx[i], crossed);
        s->depth--;
        s->onPath[i] = 0;
        if (!ok)
            return 0;
    }
    return 1;
}

static LOOP_BOOL find_loops(PIPELIST_STRUCT **lists, int *loopsCount, PIPELIST_STRUCT **flat,
                            PIPE_STRUCT **pipes, int pipesCount, NODE_STRUCT **nodes, int nodesCount,
                            const NODE_STRUCT *fore, const NODE_STRUCT *back,
                            PIPE_STRUCT **refPipes, int refCount, int needFather, int father)
{
    Search s;
    int i, j, foreNode, houses = 0, ok;
    size_t n;
    char *mem;

    if (loopsCount == NULL)
        return LOOP_FALSE;
    *loopsCount = 0;
    if (nodes == NULL || nodesCount <= 0 || pipesCount < 0 || refCount < 0 || fore == NULL
        || back == NULL || (pipesCount > 0 && pipes == NULL) || (refCount > 0 && refPipes == NULL))
        return LOOP_FALSE;
    for (i = 0; i < nodesCount; i++)
        if (nodes[i] == NULL)
            return LOOP_FALSE;
    for (i = 0; i < pipesCount; i++)
        if (pipes[i] == NULL)
            return LOOP_FALSE;
    for (i = 0; i < refCount; i++)
        if (refPipes[i] == NULL)
            return LOOP_FALSE;

    s.pipes = pipes;
    s.pipesCount = pipesCount;
    s.nodes = nodes;
    s.nodesCount = nodesCount;
    foreNode = find_node(nodes, nodesCount, fore->nodeIntNumber);
    s.backNode = find_node(nodes, nodesCount, back->nodeIntNumber);
    if (foreNode < 0 || s.backNode < 0 || !same_node(fore, nodes[foreNode])
        || !same_node(back, nodes[s.backNode]))
        return LOOP_FALSE;

    /* Capacity as the C# allocates it, with H = number of houses (distinct house numbers). */
    for (i = 0; i < nodesCount; i++) {
        int h = nodes[i]->intHouseNumber;
        for (j = 0; j < i && nodes[j]->intHouseNumber != h; j++) {
        }
        if (h >= 0 && j == i)
            houses++;
    }
    s.listCap = houses;
    s.flatCap = ((long long)pipesCount - 2LL * (houses - 1)) * houses;
    if (s.flatCap < 0)
        s.flatCap = 0;
    if ((s.listCap > 0 && lists == NULL) || (s.flatCap > 0 && flat == NULL))
        return LOOP_FALSE;
    s.lists = lists;
    s.flat = flat;
    s.loops = s.used = 0;
    s.depth = 0;
    s.needFather = needFather;
    s.father = father;

    /* Scratch: foreIdx, backIdx, path (ints), then excluded, onPath (bytes). */
    n = (size_t)pipesCount + 1;
    mem = (char *)calloc(n, 3 * sizeof(int) + 2);
    if (mem == NULL)
        return LOOP_FALSE;
    s.foreIdx = (int *)mem;
    s.backIdx = s.foreIdx + n;
    s.path = s.backIdx + n;
    s.excluded = (unsigned char *)(s.path + n);
    s.onPath = s.excluded + n;
    for (i = 0; i < pipesCount; i++) {
        s.foreIdx[i] = find_node(nodes, nodesCount, pipes[i]->pipeForeNodeIntNumber);
        s.backIdx[i] = find_node(nodes, nodesCount, pipes[i]->pipeBackNodeIntNumber);
        for (j = 0; j < refCount; j++)
            if (refPipes[j]->pipeIntNumber == pipes[i]->pipeIntNumber)
                s.excluded[i] = 1;
    }

    ok = dfs(&s, foreNode, 0);
    free(mem);
    if (!ok)
        return LOOP_FALSE;
    *loopsCount = (int)s.loops;
    return LOOP_TRUE;
}

LOOP_API LOOP_BOOL LOOP_CALL GetWholePipeList(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode)
{
    return find_loops(ptLoopPipesNumberList, loopsCount, ptPipesGroupList, ptAllPipes, pipesCount,
                      ptAllNodes, nodesCount, ptForeNode, ptBackNode, NULL, 0, 0, 0);
}

LOOP_API LOOP_BOOL LOOP_CALL GetBalanceLoops(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode,
    PIPE_STRUCT **ptMaxResistanceLoopPipes, int maxResistanceLoopPipeCount)
{
    return find_loops(ptLoopPipesNumberList, loopsCount, ptPipesGroupList, ptAllPipes, pipesCount,
                      ptAllNodes, nodesCount, ptForeNode, ptBackNode, ptMaxResistanceLoopPipes,
                      maxResistanceLoopPipeCount, 0, 0);
}

LOOP_API LOOP_BOOL LOOP_CALL GetBalanceValveControlLoop(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode, int balanceValveIntfatherPipeNumber)
{
    return find_loops(ptLoopPipesNumberList, loopsCount, ptPipesGroupList, ptAllPipes, pipesCount,
                      ptAllNodes, nodesCount, ptForeNode, ptBackNode, NULL, 0, 1,
                      balanceValveIntfatherPipeNumber);
}

LOOP_API LOOP_BOOL LOOP_CALL GetDiffPressureValveControlLoop(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode, int diffPressureValveIntfatherPipeNumber)
{
    return find_loops(ptLoopPipesNumberList, loopsCount, ptPipesGroupList, ptAllPipes, pipesCount,
                      ptAllNodes, nodesCount, ptForeNode, ptBackNode, NULL, 0, 1,
                      diffPressureValveIntfatherPipeNumber);
}
