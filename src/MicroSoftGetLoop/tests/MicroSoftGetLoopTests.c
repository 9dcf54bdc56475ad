/*
 * MicroSoftGetLoopTests.c - tests of the program's native loop search (MicroSoftGetLoop),
 * which ZALVALIX calls through P/Invoke from CalculateFacade/PipeNetworkQueries.cs.
 * Links the shared library and calls the four exports with the buffers the C# builds:
 * arrays of pointers to one struct each, node structs copied out of the node array,
 * CountHouses list slots and (pipes - 2(houses-1)) * houses pipe slots, followed here by
 * guard slots that must stay untouched.  Networks and values: loops-and-calculate.md A9.
 */
#include "MicroSoftGetLoop.h"

#include <stdio.h>
#include <string.h>

enum { MAXP = 16, MAXN = 16, GUARD = 4 };
enum { K_WHOLE, K_BAL, K_BV, K_DPV };
/* run() masks: pass NULL for one argument (NO_PIPE0: first pipe pointer inside the array). */
enum { NO_COUNT = 1, NO_PIPES = 2, NO_NODES = 4, NO_PIPE0 = 8, NO_LISTS = 16, NO_FLAT = 32, NO_REF = 64 };
#define UNKNOWN 99 /* node number not in the node array */
#define EMPTY (-1) /* the empty Node the C# passes when FindStartNode/FindEndNode find none */
#define NONE (-2)  /* NULL node pointer */

typedef struct {
    PIPE_STRUCT pipe[MAXP];
    PIPE_STRUCT *pipes[MAXP];
    int np;
    NODE_STRUCT node[MAXN];
    NODE_STRUCT *nodes[MAXN];
    int nn, houses; /* houses = HouseLayout.CountHouses = the C#'s loopCount */
} Net;

/* pipes: {number, fore node, back node, heat load}; nodes: {number, house or -1}.
   Enter/exit pipe counts are derived from the pipes, as Node.EnterPipeNumber/ExitPipeNumber. */
static void build(Net *net, const int (*p)[4], int np, const int (*n)[2], int nn, int houses)
{
    int i, j;
    memset(net, 0, sizeof *net);
    net->np = np, net->nn = nn, net->houses = houses;
    for (i = 0; i < nn; i++) {
        NODE_STRUCT *d = &net->node[i];
        d->nodeIntNumber = n[i][0], d->intHouseNumber = n[i][1];
        for (j = 0; j < np; j++)
            d->intEnterPipeNumber += p[j][2] == n[i][0], d->intExitPipeNumber += p[j][1] == n[i][0];
        net->nodes[i] = d;
    }
    for (i = 0; i < np; i++) {
        PIPE_STRUCT *d = &net->pipe[i];
        d->pipeIntNumber = p[i][0], d->pipeForeNodeIntNumber = p[i][1];
        d->pipeBackNodeIntNumber = p[i][2], d->headLoad = p[i][3];
        net->pipes[i] = d;
    }
}

/* Fore/back argument: a copy of the array's node (ToNodeStruct), or a special case. */
static NODE_STRUCT *node_arg(const Net *net, int num, NODE_STRUCT *buf)
{
    int i;
    if (num == NONE)
        return NULL;
    memset(buf, 0, sizeof *buf);
    buf->nodeIntNumber = num == EMPTY ? 0 : num, buf->intHouseNumber = -1;
    for (i = 0; num != EMPTY && i < net->nn; i++)
        if (net->node[i].nodeIntNumber == num)
            *buf = net->node[i];
    return buf;
}

/* Calls one export and formats what the C# would read back:
   "TRUE <count> [<pipes per loop>] [<pipe numbers>]", plus " OVERRUN" if a guard changed. */
static const char *run(int kind, const Net *net, int fore, int back, int father, const int *ref,
                       int nref, int mask)
{
    static char out[512];
    PIPELIST_STRUCT lmem[MAXN + GUARD], fmem[MAXP * MAXN + GUARD], guard;
    PIPELIST_STRUCT *lists[MAXN + GUARD], *flat[MAXP * MAXN + GUARD];
    PIPE_STRUCT rmem[MAXP], *refs[MAXP], *pipes[MAXP];
    NODE_STRUCT f, b;
    int L = net->houses, F = (net->np - 2 * (L - 1)) * L, count = 77, ok, i, j, total = 0;
    char *o = out;

    memset(&guard, 0x5A, sizeof guard);
    for (i = 0; i < L + GUARD; i++)
        lmem[i] = i < L ? (PIPELIST_STRUCT){0, 0.0} : guard, lists[i] = &lmem[i];
    for (i = 0; i < F + GUARD; i++)
        fmem[i] = i < F ? (PIPELIST_STRUCT){0, 0.0} : guard, flat[i] = &fmem[i];
    for (i = 0; i < nref; i++)
        for (j = 0, refs[i] = &rmem[i]; j < net->np; j++)
            if (net->pipe[j].pipeIntNumber == ref[i])
                rmem[i] = net->pipe[j]; /* ToPipeStructs(balancePipes) */
    memcpy(pipes, net->pipes, sizeof pipes);
    if (mask & NO_PIPE0)
        pipes[0] = NULL;

    {
        PIPELIST_STRUCT **l = mask & NO_LISTS ? NULL : lists, **g = mask & NO_FLAT ? NULL : flat;
        PIPE_STRUCT **pp = mask & NO_PIPES ? NULL : pipes, **rr = mask & NO_REF ? NULL : refs;
        NODE_STRUCT **nn = mask & NO_NODES ? NULL : (NODE_STRUCT **)net->nodes;
        NODE_STRUCT *fp = node_arg(net, fore, &f), *bp = node_arg(net, back, &b);
        int *c = mask & NO_COUNT ? NULL : &count;
        if (kind == K_WHOLE)
            ok = GetWholePipeList(l, c, g, pp, net->np, nn, net->nn, fp, bp);
        else if (kind == K_BAL)
            ok = GetBalanceLoops(l, c, g, pp, net->np, nn, net->nn, fp, bp, rr, nref);
        else if (kind == K_BV)
            ok = GetBalanceValveControlLoop(l, c, g, pp, net->np, nn, net->nn, fp, bp, father);
        else
            ok = GetDiffPressureValveControlLoop(l, c, g, pp, net->np, nn, net->nn, fp, bp, father);
    }

    o += sprintf(o, "%s %d [", ok ? "TRUE" : "FALSE", count);
    for (i = 0; ok && i < count && i < L; i++)
        o += sprintf(o, i ? " %d" : "%d", lmem[i].intPipeNumber), total += lmem[i].intPipeNumber;
    o += sprintf(o, "] [");
    for (i = 0; i < total && i < F; i++)
        o += sprintf(o, i ? " %d" : "%d", fmem[i].intPipeNumber);
    o += sprintf(o, "]");
    for (i = 0; i < GUARD; i++)
        if (memcmp(&lmem[L + i], &guard, sizeof guard) || memcmp(&fmem[F + i], &guard, sizeof guard))
            o += sprintf(o, " OVERRUN");
    return out;
}

#define WHOLE(net, f, b) run(K_WHOLE, net, f, b, 0, NULL, 0, 0)
#define BAL(net, f, b, ...) \
    run(K_BAL, net, f, b, 0, (int[]){__VA_ARGS__}, sizeof((int[]){__VA_ARGS__}) / sizeof(int), 0)
#define BV(net, f, b, father) run(K_BV, net, f, b, father, NULL, 0, 0)
#define DPV(net, f, b, father) run(K_DPV, net, f, b, father, NULL, 0, 0)

static int passed, failed;
#define EXPECT(got, want) expect(got, want, __LINE__)
static void expect(const char *got, const char *want, int line)
{
    if (strcmp(got, want) == 0)
        passed++;
    else
        failed++, printf("FAIL line %d\n  got:  %s\n  want: %s\n", line, got, want);
}

/* A9 network: N0 -> N11, houses H0 (N2 => N6), H1 (N4 => N7), H2 (N5 => N8). */
static const int A9_PIPES[][4] = {{0, 0, 1, 60000}, {1, 1, 2, 10000}, {2, 1, 3, 50000},
    {3, 3, 4, 20000}, {4, 3, 5, 30000}, {5, 6, 10, 10000}, {6, 7, 9, 20000}, {7, 8, 9, 30000},
    {8, 9, 10, 50000}, {9, 10, 11, 60000}};
static const int A9_NODES[][2] = {{0, -1}, {1, -1}, {2, 0}, {3, -1}, {4, 1}, {5, 2}, {6, 0},
    {7, 1}, {8, 2}, {9, -1}, {10, -1}, {11, -1}};
static Net a9;

static void test_whole_pipe_list(void)
{
    EXPECT(WHOLE(&a9, 0, 11), "TRUE 3 [4 6 6] [0 1 5 9 0 2 3 6 8 9 0 2 4 7 8 9]");
}

static void test_balance_loops(void)
{
    /* Reference L2 = P0,P2,P4,P7,P8,P9: branches parallel to its segment, or none. */
    EXPECT(BAL(&a9, 1, 10, 0, 2, 4, 7, 8, 9), "TRUE 1 [2] [1 5]");
    EXPECT(BAL(&a9, 3, 9, 0, 2, 4, 7, 8, 9), "TRUE 1 [2] [3 6]");
    EXPECT(BAL(&a9, 1, 9, 0, 2, 4, 7, 8, 9), "TRUE 0 [] []");
    /* Reference L0: two parallel branches at the same split. */
    EXPECT(BAL(&a9, 1, 10, 0, 1, 5, 9), "TRUE 2 [4 4] [2 3 6 8 2 4 7 8]");
}

static void test_balance_valve_control_loop(void)
{
    /* Valve on P2, span N0..N11 from the heat-load walk: only the loops through P2. */
    EXPECT(BV(&a9, 0, 11, 2), "TRUE 2 [6 6] [0 2 3 6 8 9 0 2 4 7 8 9]");
    EXPECT(BV(&a9, 3, 9, 1), "TRUE 0 [] []"); /* father pipe on no path between the nodes */
}

static void test_diff_pressure_valve_control_loop(void)
{
    EXPECT(DPV(&a9, 1, 10, 8), "TRUE 2 [4 4] [2 3 6 8 2 4 7 8]"); /* DPV on P8, tap on P2 */
    EXPECT(DPV(&a9, 1, 10, 5), "TRUE 1 [2] [1 5]");               /* DPV on P5, tap on P1 */
}

static void test_rules(void)
{
    /* Split at N1 into: H0 then H1 in series (two houses), a bypass to the return (no
       house), a dead-end stub, and one branch through H2 - the only loop. */
    static const int P[][4] = {{0, 0, 1, 0}, {1, 1, 2, 0}, {2, 3, 4, 0}, {3, 5, 6, 0},
        {4, 1, 6, 0}, {5, 1, 7, 0}, {6, 6, 8, 0}, {7, 1, 9, 0}, {8, 10, 6, 0}};
    static const int N[][2] = {{0, -1}, {1, -1}, {2, 0}, {3, 0}, {4, 1}, {5, 1}, {6, -1},
        {7, -1}, {8, -1}, {9, 2}, {10, 2}};
    Net s;
    build(&s, P, 9, N, 11, 3);
    EXPECT(WHOLE(&s, 0, 8), "TRUE 1 [4] [0 7 8 6]");
    EXPECT(WHOLE(&s, 3, 6), "TRUE 1 [2] [2 3]"); /* from H0's return start, across H1 */
    EXPECT(WHOLE(&s, 7, 8), "TRUE 0 [] []");     /* no path */
}

static void test_bad_arguments(void)
{
    static const char *fail = "FALSE 0 [] []";
    static const int ref[] = {0, 2};
    EXPECT(WHOLE(&a9, UNKNOWN, 11), fail);
    EXPECT(WHOLE(&a9, 0, UNKNOWN), fail);
    EXPECT(WHOLE(&a9, EMPTY, 11), fail); /* stand-in "N0" with no pipes is not the real N0 */
    EXPECT(WHOLE(&a9, NONE, 11), fail);
    EXPECT(BV(&a9, 0, NONE, 2), fail);
    EXPECT(run(K_WHOLE, &a9, 0, 11, 0, NULL, 0, NO_COUNT), "FALSE 77 [] []"); /* nothing to set */
    EXPECT(run(K_WHOLE, &a9, 0, 11, 0, NULL, 0, NO_PIPES), fail);
    EXPECT(run(K_WHOLE, &a9, 0, 11, 0, NULL, 0, NO_NODES), fail);
    EXPECT(run(K_WHOLE, &a9, 0, 11, 0, NULL, 0, NO_PIPE0), fail);
    EXPECT(run(K_WHOLE, &a9, 0, 11, 0, NULL, 0, NO_LISTS), fail);
    EXPECT(run(K_DPV, &a9, 0, 11, 8, NULL, 0, NO_FLAT), fail);
    EXPECT(run(K_BAL, &a9, 1, 10, 0, ref, 2, NO_REF), fail);
    /* An empty reference list may come as NULL with count 0. */
    EXPECT(run(K_BAL, &a9, 3, 9, 0, NULL, 0, NO_REF), "TRUE 2 [2 2] [3 6 4 7]");
}

static void test_output_bounds(void)
{
    /* Not a tree: parallel pipes P1/P2 (ModelCheck accepts a node with 2 in, 2 out) give
       two loops through the single house H0. */
    static const int P[][4] = {{0, 0, 1, 0}, {1, 1, 2, 0}, {2, 1, 2, 0}, {3, 2, 3, 0}, {4, 4, 5, 0}};
    static const int N[][2] = {{0, -1}, {1, -1}, {2, -1}, {3, 0}, {4, 0}, {5, -1}, {6, 1}, {7, 1}};
    Net o;
    build(&o, P, 5, N, 6, 1); /* 1 list slot, 5 pipe slots: too few loops */
    EXPECT(WHOLE(&o, 0, 5), "FALSE 0 [] []");
    build(&o, P, 5, N, 8, 2); /* with unconnected house H1: 2 list slots, 6 pipe slots < 8 */
    EXPECT(WHOLE(&o, 0, 5), "FALSE 0 [] []");
}

int main(void)
{
    build(&a9, A9_PIPES, 10, A9_NODES, 12, 3);
    test_whole_pipe_list();
    test_balance_loops();
    test_balance_valve_control_loop();
    test_diff_pressure_valve_control_loop();
    test_rules();
    test_bad_arguments();
    test_output_bounds();
    printf("%d passed, %d failed\n", passed, failed);
    return failed != 0;
}
