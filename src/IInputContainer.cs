/*
 * A contract for filtering an InputCrawl against a GameObject, returning an out InputResponse.
 */
using UnityEngine;

public interface IInputContainer
{
    void FilterInput(InputCrawl crawl, GameObject objectToFilter, out InputRouter.InputResponse response);
}
