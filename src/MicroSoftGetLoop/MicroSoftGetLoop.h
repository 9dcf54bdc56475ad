/*
 * MicroSoftGetLoop.h - the program's native loop search (MicroSoftGetLoop.dll).
 *
 * ZALVALIX calls these four functions through P/Invoke from
 * src/CalculateFacade/PipeNetworkQueries.cs; the C# declarations they must match are
 * in src/ZALVALIX/MainWindow.xaml.cs (structs PIPE_STRUCT, PIPELIST_STRUCT,
 * NODE_STRUCT and the four DllImports, CallingConvention.StdCall).
 *
 * A "loop" is a path that starts at the fore node, follows pipes in flow direction
 * (fore node -> back node), crosses exactly one house (from the house's supply-end
 * node to the node carrying the same intHouseNumber with no entering pipe, adding no
 * pipe) and ends at the back node.
 *
 * Output contract, the same for all four functions:
 *  - ptLoopPipesNumberList[i]->intPipeNumber = number of pipes in loop i;
 *  - the pipe numbers of all loops are packed back to back, in flow order, into
 *    ptPipesGroupList[k]->intPipeNumber; `matrix` is not written (the C# never reads it);
 *  - *loopsCount = number of loops.  The caller's buffers are only written through,
 *    never replaced, freed or kept.  Capacity is taken from the number H of distinct
 *    house numbers in the node array, the way the C# sizes them: H list slots and
 *    (pipesCount - 2(H-1)) * H pipe slots.
 *  - Return non-zero on success (also with 0 loops).  On a null pointer, an unknown
 *    fore/back node or a result that would not fit, return 0 with *loopsCount = 0.
 */
#ifndef MICROSOFTGETLOOP_H
#define MICROSOFTGETLOOP_H

#ifdef _WIN32
#  define LOOP_CALL __stdcall /* names are exported undecorated by MicroSoftGetLoop.def */
#  define LOOP_API
#else
#  define LOOP_CALL
#  define LOOP_API __attribute__((visibility("default")))
#endif

/* C# `bool` return, marshaled as a 4-byte Win32 BOOL. */
typedef int LOOP_BOOL;

/* Layouts: C# default sequential layout (pack 8); checked in MicroSoftGetLoop.c. */
typedef struct PIPE_STRUCT {
    double headLoad;            /* pipe heat load in W (not used here) */
    double referanceData;       /* always 0 (not used here) */
    int pipeIntNumber;          /* "P12" -> 12 */
    int pipeForeNodeIntNumber;  /* upstream node in flow direction */
    int pipeBackNodeIntNumber;  /* downstream node */
} PIPE_STRUCT;                  /* 32 bytes */

typedef struct PIPELIST_STRUCT {
    int intPipeNumber;          /* pipe count of a loop, or a pipe number */
    double matrix;              /* never read by the C# */
} PIPELIST_STRUCT;              /* 16 bytes */

typedef struct NODE_STRUCT {
    double referanceData;       /* always 0 (not used here) */
    int nodeIntNumber;          /* "N12" -> 12 */
    int intEnterPipeNumber;     /* pipes entering (houses not counted) */
    int intExitPipeNumber;      /* pipes leaving (houses not counted) */
    int intHouseNumber;         /* house fed from / returning into this node, or -1 */
} NODE_STRUCT;                  /* 24 bytes */

#ifdef __cplusplus
extern "C" {
#endif

/* All loops from ptForeNode to ptBackNode (start node to end node: one per house). */
LOOP_API LOOP_BOOL LOOP_CALL GetWholePipeList(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode);

/* Loops between a split and a merge node that use none of the reference loop's pipes. */
LOOP_API LOOP_BOOL LOOP_CALL GetBalanceLoops(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode,
    PIPE_STRUCT **ptMaxResistanceLoopPipes, int maxResistanceLoopPipeCount);

/* Loops between the two nodes that contain the balance valve's father pipe. */
LOOP_API LOOP_BOOL LOOP_CALL GetBalanceValveControlLoop(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode, int balanceValveIntfatherPipeNumber);

/* Loops between the two nodes that contain the differential-pressure valve's father pipe. */
LOOP_API LOOP_BOOL LOOP_CALL GetDiffPressureValveControlLoop(
    PIPELIST_STRUCT **ptLoopPipesNumberList, int *loopsCount, PIPELIST_STRUCT **ptPipesGroupList,
    PIPE_STRUCT **ptAllPipes, int pipesCount, NODE_STRUCT **ptAllNodes, int nodesCount,
    NODE_STRUCT *ptForeNode, NODE_STRUCT *ptBackNode, int diffPressureValveIntfatherPipeNumber);

#ifdef __cplusplus
}
#endif

#endif /* MICROSOFTGETLOOP_H */
