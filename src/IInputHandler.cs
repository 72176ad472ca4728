/*
 * A contract for handling an InputCrawl, with the outcome returned as an out InputResponse.
 */
using UnityEngine;

public interface IInputHandler
{
    void HandleInput(InputCrawl inputCrawl, out InputRouter.InputResponse response);
}
